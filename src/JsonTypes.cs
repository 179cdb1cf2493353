/*
 * Signatures for exporting objects to a JsonWriter and building wrappers, a Condition enum, and a
 * record of a reflected member with its field flag and Type.
 */
using System;
using System.Reflection;

internal delegate void ExporterFunc (object obj, JsonWriter writer);

public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

public delegate IJsonWrapper WrapperFactory ();

internal enum Condition
{
	InArray,
	InObject,
	NotAProperty,
	Property,
	Value
}

internal struct PropertyMetadata
{
	public MemberInfo Info;
	public bool IsField;
	public Type Type;
}
