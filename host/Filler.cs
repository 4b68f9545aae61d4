// The engine serializer's part of loading a scene: every serialized field a scene file leaves
// empty gets what the serializer would give it, so the scripts find no nulls where the engine
// never has any.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Filler
    {
        private static readonly Assembly GameAssembly = typeof(GameManager).Assembly;
        private static readonly Assembly EngineAssembly = typeof(GameObject).Assembly;
        private static readonly List<KeyValuePair<object, string>> leftEmpty = new List<KeyValuePair<object, string>>();

        /// <summary>
        /// A field the scene file leaves empty on purpose (None in the inspector) because a script
        /// sets it at run time; the next Fill skips it.
        /// </summary>
        public static void LeaveEmpty(object target, string field)
        {
            leftEmpty.Add(new KeyValuePair<object, string>(target, field));
        }

        /// <summary>
        /// Fills the still-null serialized fields of every game script on these objects and their
        /// children. Prefab scripts get only objects inside their own prefab.
        /// </summary>
        public static void Fill(IEnumerable<GameObject> roots)
        {
            List<MonoBehaviour> sceneScripts = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).ToList();
            try
            {
                FillAll(roots, sceneScripts);
            }
            finally
            {
                leftEmpty.Clear();
            }
        }

        private static void FillAll(IEnumerable<GameObject> roots, List<MonoBehaviour> sceneScripts)
        {
            HashSet<MonoBehaviour> seen = new HashSet<MonoBehaviour>();
            HashSet<MonoBehaviour> inScene = new HashSet<MonoBehaviour>(sceneScripts);
            foreach (GameObject root in roots.ToList())
            {
                foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (script == null || script.GetType().Assembly != GameAssembly || !seen.Add(script))
                        continue;
                    FillObject(script, script.gameObject, inScene.Contains(script) ? sceneScripts : null, 0);
                }
            }
        }

        private static void FillObject(object target, GameObject owner, List<MonoBehaviour> sceneScripts, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (leftEmpty.Any(e => ReferenceEquals(e.Key, target) && e.Value == field.Name))
                    continue;
                object value = field.GetValue(target);
                Type type = field.FieldType;
                if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value))
                {
                    object filled = NewValue(type, field.Name, owner, sceneScripts, depth);
                    if (filled != null)
                        field.SetValue(target, filled);
                }
                else if (depth < 4)
                {
                    // Arrays and lists of serializable classes are filled element by element.
                    IList list = value as IList;
                    Type element = type.IsArray ? type.GetElementType()
                        : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                    if (list != null && element != null && IsSerializableClass(element))
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                                list[i] = Activator.CreateInstance(element);
                            FillObject(list[i], owner, sceneScripts, depth + 1);
                        }
                    }
                    else if (IsSerializableClass(type))
                    {
                        FillObject(value, owner, sceneScripts, depth + 1);
                    }
                }
            }
        }

        private static object NewValue(Type type, string name, GameObject owner, List<MonoBehaviour> sceneScripts, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (type == typeof(GameObject))
                return UiObject(name, owner);
            if (type == typeof(TextMeshProUGUI) || type == typeof(Image) || type == typeof(Button)
                || type == typeof(RectTransform) || type == typeof(Transform))
            {
                GameObject ui = UiObject(name, owner);
                if (type == typeof(Button))
                    return ui.AddComponent<Button>();
                return type == typeof(Transform) ? ui.transform : (object)ui.GetComponent(type);
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == GameAssembly)
            {
                // A prefab cannot point into a scene: its script fields stay empty.
                if (sceneScripts == null)
                    return null;
                return sceneScripts.FirstOrDefault(s => s != null && type.IsInstanceOfType(s));
            }
            if (IsSerializableClass(type) && depth < 4)
            {
                object instance = Activator.CreateInstance(type);
                FillObject(instance, owner, sceneScripts, depth + 1);
                return instance;
            }
            return null;
        }

        /// <summary>A plain UI object: a rect, a text and an image, shown and hidden with its owner.</summary>
        public static GameObject UiObject(string name, GameObject owner)
        {
            GameObject go = Build.Ui(name, owner != null ? owner.transform : null);
            go.AddComponent<Image>();
            return go;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Assembly == GameAssembly || type.Assembly == EngineAssembly)
                && type.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>Public or [SerializeField] instance fields the game's own classes declare.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
            }
        }
    }
}
