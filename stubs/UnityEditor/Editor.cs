// Plain stand-in for Unity's editor, not Unity: inspectors over serialized fields, and IMGUI controls that each
// write one line to standard output (the stand-in's screen); a button is true when the host clicked it.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleRight
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public class GUIStyle
    {
        public TextAnchor alignment;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
        }
    }

    public static class GUI
    {
        public static bool enabled = true;
    }

    public static class GUILayout
    {
        // The button the host clicks in the next drawing.
        public static string clicked;

        public static bool Button(string text)
        {
            Console.WriteLine($"[{text}]");
            return text == clicked;
        }
    }
}

namespace UnityEditor
{
    public class CustomEditor : Attribute
    {
        public CustomEditor(Type inspectedType)
        {
        }
    }

    public class Editor : ScriptableObject
    {
        public Object target;
        public SerializedObject serializedObject;

        public virtual void OnInspectorGUI()
        {
        }

        public static Editor CreateEditor(Object targetObject, Type editorType)
        {
            Editor editor = (Editor)Activator.CreateInstance(editorType);
            editor.target = targetObject;
            editor.serializedObject = new SerializedObject(targetObject);
            editorType.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(editor, null);
            return editor;
        }
    }

    // Reads and writes the target's fields directly: Update and ApplyModifiedProperties have nothing to do.
    public class SerializedObject
    {
        private readonly Object target;

        public SerializedObject(Object target)
        {
            this.target = target;
        }

        public SerializedProperty FindProperty(string propertyPath)
        {
            return SerializedProperty.Of(propertyPath, () => target);
        }

        public void Update()
        {
        }

        public bool ApplyModifiedProperties()
        {
            return true;
        }
    }

    public class SerializedProperty
    {
        public readonly string name;
        private readonly Func<object> get;
        private readonly Action<object> set;

        private SerializedProperty(string name, Func<object> get, Action<object> set)
        {
            this.name = name;
            this.get = get;
            this.set = set;
        }

        internal static SerializedProperty Of(string path, Func<object> owner)
        {
            FieldInfo field = Serialization.Field(owner().GetType(), path.Substring(path.LastIndexOf('.') + 1));
            return new SerializedProperty(path, () => field.GetValue(owner()), v => field.SetValue(owner(), v));
        }

        internal object value => get();
        private IList list => (IList)get();
        public int arraySize => list.Count;

        public float floatValue
        {
            get => (float)get();
            set => set(value);
        }

        public Object objectReferenceValue
        {
            get => (Object)get();
            set => set(value);
        }

        public SerializedProperty GetArrayElementAtIndex(int index)
        {
            return new SerializedProperty($"{name}[{index}]", () => list[index], v => list[index] = v);
        }

        public SerializedProperty FindPropertyRelative(string relativePropertyPath)
        {
            return Of(name + "." + relativePropertyPath, get);
        }

        public void InsertArrayElementAtIndex(int index)
        {
            list.Insert(index, Activator.CreateInstance(list.GetType().GetGenericArguments()[0]));
        }
    }

    public static class EditorGUIUtility
    {
        public static float singleLineHeight = 18f;
    }

    public static class EditorStyles
    {
        public static GUIStyle numberField = new GUIStyle();
    }

    public static class EditorGUI
    {
        public static void LabelField(Rect position, string label)
        {
            Console.WriteLine(label);
        }

        /// <summary>
        /// Position and label are ignored, so the property path is printed even for
        /// GUIContent.none, where Unity draws no label.
        /// </summary>
        public static void PropertyField(Rect position, SerializedProperty property, GUIContent label)
        {
            EditorGUILayout.PropertyField(property);
        }

        /// <summary>
        /// Returns the value it was given, so a float edited here never changes. Unity's field
        /// returns what the user typed.
        /// </summary>
        public static float FloatField(Rect position, float value, GUIStyle style)
        {
            Console.WriteLine($"FloatField: {value}");
            return value;
        }
    }

    public static class EditorGUILayout
    {
        /// <summary>
        /// Adds no space in this stub, while Unity leaves an empty gap.
        /// </summary>
        public static void Space(float width = 6f)
        {
        }

        public static void PropertyField(SerializedProperty property)
        {
            Console.WriteLine($"{property.name}: {(property.value is Object o ? o.name : property.value ?? "None")}");
        }
    }
}

namespace UnityEditorInternal
{
    public class ReorderableList
    {
        private readonly UnityEditor.SerializedProperty elements;
        public Action<Rect> drawHeaderCallback;
        public Action<Rect, int, bool, bool> drawElementCallback;
        public Action<ReorderableList> onAddCallback;
        public float elementHeight;

        /// <summary>
        /// The four display flags are ignored. DoLayoutList always draws the header and the +
        /// button and never a remove button, whereas Unity honours the flags.
        /// </summary>
        public ReorderableList(UnityEditor.SerializedObject serializedObject, UnityEditor.SerializedProperty elements,
            bool draggable, bool displayHeader, bool displayAddButton, bool displayRemoveButton)
        {
            this.elements = elements;
        }

        public void DoLayoutList()
        {
            drawHeaderCallback(new Rect(0f, 0f, 300f, elementHeight));
            for (int i = 0; i < elements.arraySize; i++)
            {
                drawElementCallback(new Rect(0f, 0f, 300f, elementHeight), i, false, false);
            }
            if (GUILayout.Button("+"))
            {
                // Called with no null check, whereas Unity falls back to its default add when no
                // callback is set.
                onAddCallback(this);
            }
        }
    }
}
