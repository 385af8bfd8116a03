// The player's view of the engine's serialization: which fields the engine keeps (public ones and
// [SerializeField] ones, not static, readonly or [NonSerialized]) and their JSON form, as the engine
// writes it: [Serializable] classes and structs as objects, List<T> and arrays as arrays, enums as
// ints, Vector2/3/4, Quaternion and Color as objects of their fields ({"x":..}, {"r":..}). Fields
// holding engine objects (assets, components) are not written and are left null when read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed partial class Player
{
	// The fields the engine serializes for a type, base class fields first.
	internal static List<FieldInfo> SerializedFields(Type type)
	{
		List<Type> chain = new List<Type>();
		for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
		List<FieldInfo> fields = new List<FieldInfo>();
		foreach (Type t in chain)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsNotSerialized) continue;
				if (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) fields.Add(field);
			}
		}
		return fields;
	}

	private static bool IsEngineBase(Type t)
	{
		return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(ScriptableObject)
			|| t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
	}

	// The element type of a T[] or List<T>, else null.
	internal static Type ElementType(Type type)
	{
		if (type.IsArray) return type.GetArrayRank() == 1 ? type.GetElementType() : null;
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
		return null;
	}

	// Whether the engine writes a field of this type as data (engine objects are references, not data).
	private static bool IsData(Type type)
	{
		if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return type != typeof(IntPtr) && type != typeof(UIntPtr);
		if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
		Type element = ElementType(type);
		if (element != null) return ElementType(element) == null && IsData(element);
		if (type.IsValueType && type.Namespace == "UnityEngine") return true;
		if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
		return (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
	}

	// The object's serialized fields as JSON.
	internal static string ToJson(object value)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				WriteJson(writer, value, value.GetType(), 0);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static void WriteJson(Utf8JsonWriter writer, object value, Type type, int depth)
	{
		if (type == typeof(string)) writer.WriteStringValue((string)value ?? "");
		else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
		else if (type == typeof(float)) writer.WriteNumberValue((float)value);
		else if (type == typeof(double)) writer.WriteNumberValue((double)value);
		else if (type.IsEnum || type.IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		else if (ElementType(type) != null)
		{
			writer.WriteStartArray();
			if (value != null)
			{
				foreach (object item in (IEnumerable)value) WriteJson(writer, item, ElementType(type), depth + 1);
			}
			writer.WriteEndArray();
		}
		else
		{
			// As the engine does, a missing [Serializable] object is written as a default one.
			if (value == null && depth < 8) value = Activator.CreateInstance(type, true);
			writer.WriteStartObject();
			if (value != null)
			{
				foreach (FieldInfo field in SerializedFields(type))
				{
					if (!IsData(field.FieldType)) continue;
					writer.WritePropertyName(field.Name);
					WriteJson(writer, field.GetValue(value), field.FieldType, depth + 1);
				}
			}
			writer.WriteEndObject();
		}
	}

	// Fills the object's serialized fields from JSON; fields the JSON lacks keep their values.
	internal static void FromJson(string json, object target)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			ReadFields(document.RootElement, target);
		}
	}

	private static void ReadFields(JsonElement json, object target)
	{
		foreach (FieldInfo field in SerializedFields(target.GetType()))
		{
			JsonElement value;
			if (!IsData(field.FieldType) || !json.TryGetProperty(field.Name, out value)) continue;
			field.SetValue(target, ReadJson(value, field.FieldType, field.GetValue(target)));
		}
	}

	private static object ReadJson(JsonElement json, Type type, object existing)
	{
		if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? existing : null;
		if (type == typeof(string)) return json.GetString();
		if (type == typeof(bool)) return json.ValueKind == JsonValueKind.Number ? json.GetDouble() != 0 : json.GetBoolean();
		if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
		if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
		Type element = ElementType(type);
		if (element != null)
		{
			IList items = type.IsArray ? Array.CreateInstance(element, json.GetArrayLength()) : (IList)Activator.CreateInstance(type);
			int i = 0;
			foreach (JsonElement item in json.EnumerateArray())
			{
				object value = ReadJson(item, element, element.IsValueType ? Activator.CreateInstance(element) : null);
				if (type.IsArray) items[i++] = value;
				else items.Add(value);
			}
			return items;
		}
		object target = existing ?? Activator.CreateInstance(type, true);
		ReadFields(json, target);
		return target;
	}
}
