/*
 * Draws a custom inspector for RandomAudioContainer. It shows the pitch and volume range fields,
 * then a reorderable list of clip and weight rows, each with a read-only percentage chance.
 * OnEnable looks up the serialized properties once and sets up the list's drawing and add
 * callbacks. OnInspectorGUI refreshes serializedObject, lays out the fields and the list, then
 * writes the edits back.
 */
using UnityEditor;
using UnityEditorInternal;
using UnityEngine;

[CustomEditor(typeof(RandomAudioContainer))]
public partial class RandomAudioContainerEditor : Editor
{
    SerializedProperty audioClipsProp;
    SerializedProperty pitchRangeProp;
    SerializedProperty volumeRangeProp;
    ReorderableList list;

    void OnEnable()
    {
        audioClipsProp = serializedObject.FindProperty("audioClips");
        pitchRangeProp = serializedObject.FindProperty("pitchRange");
        volumeRangeProp = serializedObject.FindProperty("volumeRange");

        // The four flags turn on dragging, the header, the add button and the remove button.
        list = new ReorderableList(serializedObject, audioClipsProp,
                true, true, true, true);

        list.drawHeaderCallback = (Rect rect) =>
        {
            EditorGUI.LabelField(rect, "Audio Clips, Weights, and Chances");
        };

        // The extra 6 pixels leave a 3-pixel margin above the fields, which is why rect.y is
        // shifted by 3 below.
        list.elementHeight = EditorGUIUtility.singleLineHeight + 6;

        list.drawElementCallback = (Rect rect, int index, bool isActive, bool isFocused) =>
        {
            var element = audioClipsProp.GetArrayElementAtIndex(index);
            var clipProp = element.FindPropertyRelative("clip");
            var weightProp = element.FindPropertyRelative("weight");

            rect.y += 3;

            // The three widths add up to 95 percent, which leaves room for the 5- and 10-pixel
            // gaps between the fields.
            var clipWidth = rect.width * 0.55f;
            var weightWidth = rect.width * 0.25f;
            var chanceWidth = rect.width * 0.15f;

            // Clip field
            EditorGUI.PropertyField(
                new Rect(rect.x, rect.y, clipWidth, EditorGUIUtility.singleLineHeight),
                clipProp, GUIContent.none);

            // Weight field
            EditorGUI.PropertyField(
                new Rect(rect.x + clipWidth + 5, rect.y, weightWidth - 5, EditorGUIUtility.singleLineHeight),
                weightProp, GUIContent.none);

            // Calculate total weight (only counting non-null clips with positive weight)
            float totalWeight = 0f;
            // Rows with no clip, or with a weight of zero or less, add nothing to the total.
            for (int i = 0; i < audioClipsProp.arraySize; i++)
            {
                var el = audioClipsProp.GetArrayElementAtIndex(i);
                float w = el.FindPropertyRelative("weight").floatValue;
                var clip = el.FindPropertyRelative("clip").objectReferenceValue;
                if (clip != null && w > 0f)
                    totalWeight += w;
            }

            // Calculate chance percentage
            float currentWeight = weightProp.floatValue;
            // With weights 1 and 3 plus a weight-2 row that has no clip, the total is 4, so the
            // chances are 25, 75 and 0.
            float chance = (clipProp.objectReferenceValue != null && currentWeight > 0f && totalWeight > 0f)
                ? (currentWeight / totalWeight) * 100f
                : 0f;

            // Display chance as read-only info
            GUI.enabled = false;
            // Editing is disabled and the returned value is ignored, so this field only shows the
            // chance.
            EditorGUI.FloatField(
                new Rect(rect.x + clipWidth + weightWidth + 10, rect.y, chanceWidth, EditorGUIUtility.singleLineHeight),
                chance,
                new GUIStyle(EditorStyles.numberField) { alignment = TextAnchor.MiddleRight });
            GUI.enabled = true;
        };

        list.onAddCallback = (ReorderableList l) =>
        {
            int index = audioClipsProp.arraySize;
            audioClipsProp.InsertArrayElementAtIndex(index);
            var element = audioClipsProp.GetArrayElementAtIndex(index);
            // Setting the fields explicitly makes every new row start with no clip and a weight of
            // 1.
            element.FindPropertyRelative("clip").objectReferenceValue = null;
            element.FindPropertyRelative("weight").floatValue = 1f;
            serializedObject.ApplyModifiedProperties();
        };
    }

    public override void OnInspectorGUI()
    {
        serializedObject.Update();

        EditorGUILayout.PropertyField(pitchRangeProp);
        EditorGUILayout.PropertyField(volumeRangeProp);
        EditorGUILayout.Space(5);

        list.DoLayoutList();
        DrawOutputButtons();

        serializedObject.ApplyModifiedProperties();
    }
}
