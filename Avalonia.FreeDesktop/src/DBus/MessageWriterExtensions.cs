/*
 * Extension methods that serialize fixed tuple, array and dictionary shapes into a Tmds.DBus
 * MessageWriter body. Array writers open an array of structs, pass each element to the matching
 * struct writer, then close the array with the marker returned at its start. The Write_v_ methods
 * first write a type signature and then the value, so the signature must describe exactly what
 * follows. Every method takes the writer by ref so that writes made by nested calls advance the
 * caller's writer instead of a copy.
 */
using System;
using System.Collections.Generic;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal static class MessageWriterExtensions
{
    /// <summary>
    /// Fields are written in tuple order (int, string-to-variant dictionary, variant array), and
    /// that order is the wire layout, so reordering these calls changes the message.
    /// </summary>
    public static void Write_riaesvavz(this ref MessageWriter writer, (Int32, Dictionary<String, VariantValue>, VariantValue[]) value)
    {
        // Structures have a start call but no end call, so the fields simply follow.
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteDictionary(value.Item2);
        writer.WriteArray(value.Item3);
    }

    public static void Write_ariaesvz(this ref MessageWriter writer, (Int32, Dictionary<String, VariantValue>)[] value)
    {
        // The returned start marker is needed by WriteArrayEnd to complete the array once all
        // elements are written, and an empty input still produces a valid empty array.
        ArrayStart valueStart = writer.WriteArrayStart(DBusType.Struct);
        // A null array throws here from foreach rather than writing anything.
        foreach ((Int32, Dictionary<String, VariantValue>) element in value)
            Write_riaesvz(ref writer, element);
        writer.WriteArrayEnd(valueStart);
    }

    public static void Write_riaesvz(this ref MessageWriter writer, (Int32, Dictionary<String, VariantValue>) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteDictionary(value.Item2);
    }
    
    public static void Write_v_u(this ref MessageWriter writer, UInt32 value)
    {
        // The signature "u" announces a single uint32, so it must stay paired with WriteUInt32.
        writer.WriteSignature("u");
        writer.WriteUInt32(value);
    }

    public static void Write_v_s(this ref MessageWriter writer, String value)
    {
        writer.WriteSignature("s");
        writer.WriteString(value);
    }

    public static void Write_v_as(this ref MessageWriter writer, String[] value)
    {
        writer.WriteSignature("as");
        writer.WriteArray(value);
    }

    public static void Write_ariasz(this ref MessageWriter writer, (Int32, String[])[] value)
    {
        ArrayStart valueStart = writer.WriteArrayStart(DBusType.Struct);
        foreach ((Int32, String[]) element in value)
            Write_riasz(ref writer, element);
        writer.WriteArrayEnd(valueStart);
    }

    public static void Write_riasz(this ref MessageWriter writer, (Int32, String[]) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteArray(value.Item2);
    }

    public static void Write_aess(this ref MessageWriter writer, Dictionary<String, String> value)
    {
        ArrayStart dictStart = writer.WriteDictionaryStart();
        foreach (KeyValuePair<String, String> pair in value)
        {
            // Each entry is a start call followed by key then value, with no per-entry end call.
            writer.WriteDictionaryEntryStart();
            writer.WriteString(pair.Key);
            writer.WriteString(pair.Value);
        }
        writer.WriteDictionaryEnd(dictStart);
    }

    public static void Write_v_i(this ref MessageWriter writer, Int32 value)
    {
        writer.WriteSignature("i");
        writer.WriteInt32(value);
    }

    public static void Write_v_o(this ref MessageWriter writer, ObjectPath value)
    {
        writer.WriteSignature("o");
        writer.WriteObjectPath(value);
    }

    public static void Write_v_b(this ref MessageWriter writer, Boolean value)
    {
        writer.WriteSignature("b");
        writer.WriteBool(value);
    }

    public static void Write_v_ariiayz(this ref MessageWriter writer, (Int32, Int32, byte[])[] value)
    {
        // This signature must match the shape Write_ariiayz writes: an array of structs of two
        // int32 values and a byte array.
        writer.WriteSignature("a(iiay)");
        Write_ariiayz(ref writer, value);
    }

    public static void Write_riiayz(this ref MessageWriter writer, (Int32, Int32, byte[]) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteInt32(value.Item2);
        writer.WriteArray(value.Item3);
    }

    public static void Write_ariiayz(this ref MessageWriter writer, (Int32, Int32, byte[])[] value)
    {
        ArrayStart valueStart = writer.WriteArrayStart(DBusType.Struct);
        foreach ((Int32, Int32, byte[]) element in value)
            Write_riiayz(ref writer, element);
        writer.WriteArrayEnd(valueStart);
    }

    public static void Write_v_rsariiayzssz(this ref MessageWriter writer, (String, (Int32, Int32, byte[])[], String, String) value)
    {
        // The signature mirrors Write_rsariiayzssz field by field: string, array of (int, int,
        // bytes), string, string.
        writer.WriteSignature("(sa(iiay)ss)");
        Write_rsariiayzssz(ref writer, value);
    }

    public static void Write_rsariiayzssz(this ref MessageWriter writer, (String, (Int32, Int32, byte[])[], String, String) value)
    {
        writer.WriteStructureStart();
        writer.WriteString(value.Item1);
        // The nested array sits between two strings, so it is written by the array helper in place
        // instead of after the strings.
        Write_ariiayz(ref writer, value.Item2);
        writer.WriteString(value.Item3);
        writer.WriteString(value.Item4);
    }
}
