using UnityEngine;
using UnityEditor;

// One class with RandomAudioContainerEditor.cs, which draws the rest of the inspector and calls this.
public partial class RandomAudioContainerEditor : Editor
{
    /// <summary>
    /// OnInspectorGUI calls this between serializedObject.Update and ApplyModifiedProperties, so
    /// edits to the target field are saved by that final call.
    /// </summary>
    private void DrawOutputButtons()
    {
        EditorGUILayout.PropertyField(serializedObject.FindProperty("target"));

        var controller = (RandomAudioContainer) target;

        EditorGUILayout.Space();
        
        if (GUILayout.Button("Generate Output Container"))
            controller.GenerateOutputContainer();
        
        if (GUILayout.Button("Track: Add Prefab Target"))
            controller.AttachToTarget();
    }
}
