/*
 * Decodes D-Bus message bodies into C# values, arrays, dictionaries and tuples. Each method reads
 * one fixed sequence of D-Bus types. Each Message-level method gets a body reader from the message
 * and reads its fields strictly in body order, because the reader only moves forward and a wrong
 * order would misread the bytes. The arrays of structs and the nested dictionaries are read by the
 * ref Reader extension methods at the end, which continue from the caller's reader position.
 */
using System.Collections.Generic;
using System.Linq;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus;

internal static class MessageBodyReaders
{
    /// <summary>
    /// The body must hold a string followed by an object path; the reads follow that order because
    /// each one starts where the previous one stopped.
    /// </summary>
    public static (string, ObjectPath) Read_so(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadString();
        var value1 = reader.ReadObjectPath();

        return (value0, value1);
    }

    /// <summary>
    /// Two Int32 values come first, then a string array whose length prefix the reader consumes
    /// itself.
    /// </summary>
    public static (int, int, string[]) Read_iias(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadInt32();
        var value1 = reader.ReadInt32();
        var value2 = reader.ReadArrayOfString();

        return (value0, value1, value2);
    }

    public static (int[], string[]) Read_aias(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadArrayOfInt32();
        var value1 = reader.ReadArrayOfString();

        return (value0, value1);
    }

    public static (int, string) Read_is(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadInt32();
        var value1 = reader.ReadString();

        return (value0, value1);
    }

    public static (int, string, VariantValue, uint) Read_isvu(Message message)
    {
        var reader = message.GetBodyReader();

        int value0 = reader.ReadInt32();
        string value1 = reader.ReadString();
        // The variant carries its own type signature, so ReadVariantValue decodes whatever type
        // the sender put there before the reader moves on to the trailing UInt32.
        var value2 = reader.ReadVariantValue();
        uint value3 = reader.ReadUInt32();

        return (value0, value1, value2, value3);
    }

    public static (int, string, VariantValue, uint)[] Read_arisvuz(Message message)
    {
        var reader = message.GetBodyReader();
        // Hands the local reader by ref to the extension overload below, so the array is read from
        // the start of the body.
        return reader.Read_arisvuz();
    }

    public static int Read_i(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadInt32();
    }

    public static int[] Read_ai(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadArrayOfInt32();
    }

    public static string Read_s(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadString();
    }

    public static uint Read_u(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadUInt32();
    }

    public static bool Read_b(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadBool();
    }

    public static string[] Read_as(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadArrayOfString();
    }

    public static byte[] Read_ay(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadArrayOfByte();
    }

    public static Dictionary<string, VariantValue> Read_aesv(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadDictionaryOfStringToVariantValue();
    }

    public static (string, string, string) Read_sss(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadString();
        var value1 = reader.ReadString();
        var value2 = reader.ReadString();

        return (value0, value1, value2);
    }

    /// <summary>
    /// The body is a single variant. ReadSignature consumes the variant's embedded signature, here
    /// a string array, so the reader is positioned at the array itself.
    /// </summary>
    public static string[] Read_v_as(Message message)
    {
        var reader = message.GetBodyReader();
        reader.ReadSignature("as"u8);
        return reader.ReadArrayOfString();
    }

    public static ObjectPath Read_o(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadObjectPath();
    }

    public static uint Read_v_u(Message message)
    {
        var reader = message.GetBodyReader();
        // Same variant pattern with an unsigned 32-bit payload.
        reader.ReadSignature("u"u8);
        return reader.ReadUInt32();
    }

    public static (uint, Dictionary<string, VariantValue>) Read_uaesv(Message message)
    {
        var reader = message.GetBodyReader();

        // The UInt32 precedes the string-to-variant dictionary in the body, so it must be read
        // first.
        uint value0 = reader.ReadUInt32();
        var value1 = reader.ReadDictionaryOfStringToVariantValue();

        return (value0, value1);
    }

    public static Dictionary<string, Dictionary<string, VariantValue>> Read_aesaesv(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.Read_aesaesv();
    }

    public static VariantValue Read_v(Message message)
    {
        var reader = message.GetBodyReader();
        return reader.ReadVariantValue();
    }

    public static (string, string, VariantValue) Read_ssv(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadString();
        var value1 = reader.ReadString();
        var value2 = reader.ReadVariantValue();

        return (value0, value1, value2);
    }

    public static bool Read_v_b(Message message)
    {
        var reader = message.GetBodyReader();
        // Same variant pattern for a boolean payload.
        reader.ReadSignature("b"u8);
        return reader.ReadBool();
    }

    public static int Read_v_i(Message message)
    {
        var reader = message.GetBodyReader();
        // Same variant pattern for an Int32 payload.
        reader.ReadSignature("i"u8);
        return reader.ReadInt32();
    }

    public static (int, int) Read_ii(Message message)
    {
        var reader = message.GetBodyReader();

        var value0 = reader.ReadInt32();
        var value1 = reader.ReadInt32();

        return (value0, value1);
    }

    public static (int, string, VariantValue, uint)[] Read_arisvuz(this ref Reader reader)
    {
        var array = new List<(int, string, VariantValue, uint)>();
        // ReadArrayStart consumes the array header and returns the position where the array ends.
        // HasNext compares the reader's position with that end, so an empty array gives an empty
        // result.
        var arrayEnd = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(arrayEnd))
        {
            // Each element is a struct, so it is read field by field through Read_risvuz, which
            // aligns the reader first.
            array.Add(reader.Read_risvuz());
        }

        // The list grows while elements are read, because the element count is not known in
        // advance; ToArray then returns a fixed-size copy.
        return array.ToArray();
    }

    public static (int, string, VariantValue, uint) Read_risvuz(this ref Reader reader)
    {
        // D-Bus structs start on 8-byte boundaries. For example, if the previous element ended at
        // offset 21, AlignStruct skips to 24. Without this step the Int32 would be read from
        // padding bytes.
        reader.AlignStruct();

        var value0 = reader.ReadInt32();
        var value1 = reader.ReadString();
        var value2 = reader.ReadVariantValue();
        var value3 = reader.ReadUInt32();

        return (value0, value1, value2, value3);
    }

    public static Dictionary<string, Dictionary<string, VariantValue>> Read_aesaesv(this ref Reader reader)
    {
        var dictionary = new Dictionary<string, Dictionary<string, VariantValue>>();
        // The returned end position bounds the loop the same way as the array end above.
        var dictionaryEnd = reader.ReadDictionaryStart();
        while (reader.HasNext(dictionaryEnd))
        {
            string key = reader.ReadString();
            var value = reader.ReadDictionaryOfStringToVariantValue();
            // A repeated key is handled by the indexer assignment: the later inner dictionary
            // replaces the earlier one, where Add would throw.
            dictionary[key] = value;
        }

        return dictionary;
    }
}
