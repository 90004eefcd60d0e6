using UnityEngine;
using UnityEditor;

[CustomEditor(typeof(RandomAudioContainer))]
public class RandomAudioContainerEditor : Editor
{
    public override void OnInspectorGUI()
    {
        DrawDefaultInspector();

        var controller = (RandomAudioContainer) target;

        EditorGUILayout.Space();
        
        if (GUILayout.Button("Generate Output Container"))
            controller.GenerateOutputContainer();
        
        if (GUILayout.Button("Track: Add Prefab Target"))
            controller.AttachToTarget();
    }
}
