/*
 * Decodes the bodies of incoming D-Bus messages into CLR values, with one static method per body
 * signature. The letters after Read_ spell that signature: r and z enclose a struct, ae marks a
 * dict entry, and v_ marks a variant of a fixed type. Each message-level method takes a fresh body
 * reader from the message and reads fields in signature order. The reader advances sequentially,
 * so a call out of order would read another field's bytes. Arrays of structs and nested
 * dictionaries are handled by the ref Reader extension methods at the end, which the message-level
 * methods call.
 */
using System.Collections.Generic;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus;

static class MessageBodyReaders
{
    public static (string, ObjectPath) Read_so(Message message)
    {
        // The reader starts at the first body field, so the string must be read before the object
        // path; swapping the calls would read the path's bytes as a string.
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadString();
        var value_1 = reader.ReadObjectPath();
        return (value_0, value_1);
    }

    public static (int, int, string[]) Read_iias(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadInt32();
        var value_2 = reader.ReadArrayOfString();
        return (value_0, value_1, value_2);
    }

    public static (int[], string[]) Read_aias(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadArrayOfInt32();
        var value_1 = reader.ReadArrayOfString();
        return (value_0, value_1);
    }

    public static (int, string) Read_is(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadString();
        return (value_0, value_1);
    }

    /// <summary>
    /// The VariantValue is read whole, whatever type it carries, so the caller must inspect its
    /// type before using it.
    /// </summary>
    public static (int, string, VariantValue, uint) Read_isvu(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadString();
        var value_2 = reader.ReadVariantValue();
        var value_3 = reader.ReadUInt32();
        return (value_0, value_1, value_2, value_3);
    }

    public static (int, string, VariantValue, uint)[] Read_arisvuz(Message message)
    {
        var reader = message.GetBodyReader();
        // Delegates to the Reader extension below, which walks an array of (isvu) structs; an
        // empty array in the body yields an empty result array.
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
        var value_0 = reader.ReadString();
        var value_1 = reader.ReadString();
        var value_2 = reader.ReadString();
        return (value_0, value_1, value_2);
    }

    public static string[] Read_v_as(Message message)
    {
        var reader = message.GetBodyReader();
        // The body is a variant, so its signature comes before the value; it is read here with
        // "as" as the expected type, and then the string array follows.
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
        // Same variant pattern as Read_v_as: the signature "u" is consumed first, so the next read
        // starts at the UInt32 itself.
        reader.ReadSignature("u"u8);
        return reader.ReadUInt32();
    }

    public static (uint, Dictionary<string, VariantValue>) Read_uaesv(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadUInt32();
        var value_1 = reader.ReadDictionaryOfStringToVariantValue();
        return (value_0, value_1);
    }

    public static Dictionary<string, Dictionary<string, VariantValue>> Read_aesaesv(Message message)
    {
        var reader = message.GetBodyReader();
        // Uses the nested-dictionary extension below, because the reader has no built-in call for
        // a dictionary whose values are themselves string-to-variant dictionaries.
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
        var value_0 = reader.ReadString();
        var value_1 = reader.ReadString();
        var value_2 = reader.ReadVariantValue();
        return (value_0, value_1, value_2);
    }

    public static bool Read_v_b(Message message)
    {
        var reader = message.GetBodyReader();
        // Variant holding a boolean: the signature "b" is read first, then the value.
        reader.ReadSignature("b"u8);
        return reader.ReadBool();
    }

    public static int Read_v_i(Message message)
    {
        var reader = message.GetBodyReader();
        reader.ReadSignature("i"u8);
        return reader.ReadInt32();
    }

    public static (int, int) Read_ii(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadInt32();
        return (value_0, value_1);
    }

    public static ((string, int)[], int) Read_arsizi(Message message)
    {
        var reader = message.GetBodyReader();
        // Read_arsiz takes the reader by ref, so when it returns the position sits just past the
        // array and ReadInt32 gets the trailing int. With a copied reader the int would be read
        // from the array's start instead.
        var value_0 = reader.Read_arsiz();
        var value_1 = reader.ReadInt32();
        return (value_0, value_1);
    }

    public static (uint, uint, int) Read_uui(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadUInt32();
        var value_1 = reader.ReadUInt32();
        var value_2 = reader.ReadInt32();
        return (value_0, value_1, value_2);
    }

    public static (int, uint) Read_iu(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadUInt32();
        return (value_0, value_1);
    }

    /// <summary>
    /// The fields are read in the exact order of the signature i b u u u u; the tuple positions
    /// mirror that order.
    /// </summary>
    public static (int, bool, uint, uint, uint, uint) Read_ibuuuu(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadBool();
        var value_2 = reader.ReadUInt32();
        var value_3 = reader.ReadUInt32();
        var value_4 = reader.ReadUInt32();
        var value_5 = reader.ReadUInt32();
        return (value_0, value_1, value_2, value_3, value_4, value_5);
    }

    public static (uint, uint, bool) Read_uub(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadUInt32();
        var value_1 = reader.ReadUInt32();
        var value_2 = reader.ReadBool();
        return (value_0, value_1, value_2);
    }

    public static (ObjectPath, byte[]) Read_oay(Message message)
    {
        var reader = message.GetBodyReader();
        var value_0 = reader.ReadObjectPath();
        var value_1 = reader.ReadArrayOfByte();
        return (value_0, value_1);
    }

    /// <summary>
    /// Reads an array of (int, string, variant, uint) structs from the current position, advancing
    /// the caller's reader past the whole array.
    /// </summary>
    public static (int, string, VariantValue, uint)[] Read_arisvuz(this ref Reader reader)
    {
        var list = new List<(int, string, VariantValue, uint)>();
        // ReadArrayStart returns the offset where the array's bytes end; HasNext compares the
        // current position against it, so the loop stops after the last element and never reads
        // into the next field.
        var end = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(end))
        {
            list.Add(reader.Read_risvuz());
        }
        return list.ToArray();
    }

    public static (int, string, VariantValue, uint) Read_risvuz(this ref Reader reader)
    {
        // D-Bus starts every struct on an 8-byte boundary; without this alignment, any element not
        // already aligned would have its int read from padding bytes.
        reader.AlignStruct();
        var value_0 = reader.ReadInt32();
        var value_1 = reader.ReadString();
        var value_2 = reader.ReadVariantValue();
        var value_3 = reader.ReadUInt32();
        return (value_0, value_1, value_2, value_3);
    }

    public static Dictionary<string, Dictionary<string, VariantValue>> Read_aesaesv(this ref Reader reader)
    {
        var dict = new Dictionary<string, Dictionary<string, VariantValue>>();
        // ReadDictionaryStart gives the end offset of the a{sa{sv}} data, used the same way as an
        // array end.
        var end = reader.ReadDictionaryStart();
        while (reader.HasNext(end))
        {
            var key = reader.ReadString();
            // Each value is itself a string-to-variant dictionary, read in full before moving to
            // the next key.
            var value = reader.ReadDictionaryOfStringToVariantValue();
            // The indexer assignment means a repeated key keeps the value read last, and does not
            // throw.
            dict[key] = value;
        }
        return dict;
    }

    public static (string, int)[] Read_arsiz(this ref Reader reader)
    {
        var list = new List<(string, int)>();
        // Same array walk as Read_arisvuz, but with (string, int) structs; the result order
        // follows the order on the wire.
        var end = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(end))
        {
            list.Add(reader.Read_rsiz());
        }
        return list.ToArray();
    }

    public static (string, int) Read_rsiz(this ref Reader reader)
    {
        // Struct alignment is needed here too, because each (si) element begins on an 8-byte
        // boundary.
        reader.AlignStruct();
        var value_0 = reader.ReadString();
        var value_1 = reader.ReadInt32();
        return (value_0, value_1);
    }
}
