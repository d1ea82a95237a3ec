using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// Lets the binary formatter build only the type being loaded and the types of its fields, so a
/// file can make it create no other type.
/// </summary>
public class SerializedTypeBinder : SerializationBinder
{
	private HashSet<Type> allowed = new HashSet<Type>();
	
	public SerializedTypeBinder (Type type)
	{
		Allow(type);
	}
	
	private void Allow (Type type)
	{
		if (type == null || !allowed.Add(type))
			return;
		if (type.HasElementType)
			Allow(type.GetElementType());
		if (type.IsGenericType)
			foreach (Type argument in type.GetGenericArguments())
				Allow(argument);
		for (Type t = type; t != null; t = t.BaseType)
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				Allow(field.FieldType);
	}
	
	public override Type BindToType (string assemblyName, string typeName)
	{
		Type type = Type.GetType(typeName + ", " + assemblyName);
		if (type == null || !allowed.Contains(type))
			throw new SerializationException("The type " + typeName + " is not expected in this file.");
		return type;
	}
	
}
