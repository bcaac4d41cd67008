/*
 * Persists objects as LitJson text in persistentDataPath/<name>.json. Save builds the text by hand
 * through Write, which recurses over lists and public instance fields and passes null, strings,
 * value types and dictionaries to JsonMapper. Read deserializes the whole file with
 * JsonMapper.ToObject and returns a fresh instance when no file exists.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// 本地存档：对象以 JSON（LitJson）保存在 persistentDataPath 下，文件名为 类型名.json。
/// 只写公有字段（数据模型的属性是计算值，如升级花费要用到 GameManager）。
/// </summary>
public static class JsonTool
{
    private static string GetPath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }

    /// <summary>
    /// 保存；fileName 为空时用类型名
    /// </summary>
    public static void Save<T>(T obj, string fileName = null)
    {
        JsonWriter writer = new JsonWriter { Validate = false };//不校验，单个字符串也能保存
        Write(obj, writer);
        File.WriteAllText(GetPath(fileName ?? typeof(T).Name), writer.ToString());
    }

    private static void Write(object obj, JsonWriter writer)
    {
        // These cases end the recursion: value types (including enums and structs) and
        // dictionaries go straight to JsonMapper, so their contents follow LitJson's own rules
        // rather than the field walk below.
        if (obj == null || obj is string || obj.GetType().IsValueType || obj is IDictionary)
        {
            JsonMapper.ToJson(obj, writer);
        }
        else if (obj is IList list)
        {
            writer.WriteArrayStart();
            foreach (object item in list)
            {
                Write(item, writer);
            }
            writer.WriteArrayEnd();
        }
        else
        {
            writer.WriteObjectStart();
            // Only public instance fields are written; properties and non-public fields are
            // skipped, so after Read they hold whatever the constructor or defaults give them.
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                writer.WritePropertyName(field.Name);
                Write(field.GetValue(obj), writer);
            }
            writer.WriteObjectEnd();
        }
    }

    /// <summary>
    /// 读取，没有存档时返回新对象
    /// </summary>
    public static T Read<T>() where T : new()
    {
        string path = GetPath(typeof(T).Name);
        if (!File.Exists(path))
        {
            return new T();
        }
        // Read always uses the type name, so an object saved under a custom fileName is not found
        // here and a new T is returned instead.
        return JsonMapper.ToObject<T>(File.ReadAllText(path));
    }
}
