/*
 * Encodes CLR values into outgoing D-Bus message bodies, with each Write_ suffix spelling the
 * signature produced (r and z a struct, a an array, ae a dict entry, v_ a variant). Every method
 * extends MessageWriter by ref, so writes accumulate in the caller's writer. The array writers
 * loop over their elements and call the matching struct writer. The variant writers emit a
 * signature and then delegate to the plain writer of the same shape.
 */
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBusIme.Fcitx.DBus;

static class MessageBodyWriters
{
    public static void Write_riaesvavz(this ref MessageWriter writer, (int, System.Collections.Generic.Dictionary<string, VariantValue>, VariantValue[]) value)
    {
        // A D-Bus struct has no length prefix or terminator, so this start has no matching end
        // call; fields are written in signature order.
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteDictionary(value.Item2);
        writer.WriteArray(value.Item3);
    }

    public static void Write_ariaesvz(this ref MessageWriter writer, (int, System.Collections.Generic.Dictionary<string, VariantValue>)[] value)
    {
        // WriteArrayStart returns a marker that WriteArrayEnd uses to finish the array, so every
        // element must be written between the two calls. A null array throws at the foreach, and
        // an empty one produces a zero-length array.
        var start = writer.WriteArrayStart(DBusType.Struct);
        foreach (var arrayItem in value)
        {
            writer.Write_riaesvz(arrayItem);
        }
        writer.WriteArrayEnd(start);
    }

    public static void Write_riaesvz(this ref MessageWriter writer, (int, System.Collections.Generic.Dictionary<string, VariantValue>) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteDictionary(value.Item2);
    }

    public static void Write_v_u(this ref MessageWriter writer, uint value)
    {
        // A variant is its signature followed by its value, so this signature text must describe
        // exactly what the next call writes: "u" pairs with one UInt32.
        writer.WriteSignature("u");
        writer.WriteUInt32(value);
    }

    public static void Write_v_s(this ref MessageWriter writer, string value)
    {
        writer.WriteSignature("s");
        writer.WriteString(value);
    }

    public static void Write_v_as(this ref MessageWriter writer, string[] value)
    {
        writer.WriteSignature("as");
        writer.WriteArray(value);
    }

    public static void Write_ariasz(this ref MessageWriter writer, (int, string[])[] value)
    {
        var start = writer.WriteArrayStart(DBusType.Struct);
        foreach (var arrayItem in value)
        {
            writer.Write_riasz(arrayItem);
        }
        writer.WriteArrayEnd(start);
    }

    public static void Write_riasz(this ref MessageWriter writer, (int, string[]) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteArray(value.Item2);
    }

    public static void Write_aess(this ref MessageWriter writer, System.Collections.Generic.Dictionary<string, string> value)
    {
        // The dictionary is bracketed like an array, with the marker from WriteDictionaryStart
        // passed to WriteDictionaryEnd once all entries are written.
        var dictStart = writer.WriteDictionaryStart();
        foreach (var kv in value)
        {
            // Each entry is started separately so it is aligned as a struct before its key and
            // value are written.
            writer.WriteDictionaryEntryStart();
            writer.WriteString(kv.Key);
            writer.WriteString(kv.Value);
        }
        writer.WriteDictionaryEnd(dictStart);
    }

    public static void Write_v_i(this ref MessageWriter writer, int value)
    {
        writer.WriteSignature("i");
        writer.WriteInt32(value);
    }

    public static void Write_v_o(this ref MessageWriter writer, ObjectPath value)
    {
        writer.WriteSignature("o");
        writer.WriteObjectPath(value);
    }

    public static void Write_v_b(this ref MessageWriter writer, bool value)
    {
        writer.WriteSignature("b");
        writer.WriteBool(value);
    }

    public static void Write_v_ariiayz(this ref MessageWriter writer, (int, int, byte[])[] value)
    {
        // The signature names the whole array type a(iiay), and the writer that follows must
        // produce exactly that array.
        writer.WriteSignature("a(iiay)");
        writer.Write_ariiayz(value);
    }

    public static void Write_riiayz(this ref MessageWriter writer, (int, int, byte[]) value)
    {
        writer.WriteStructureStart();
        writer.WriteInt32(value.Item1);
        writer.WriteInt32(value.Item2);
        writer.WriteArray(value.Item3);
    }

    public static void Write_ariiayz(this ref MessageWriter writer, (int, int, byte[])[] value)
    {
        var start = writer.WriteArrayStart(DBusType.Struct);
        foreach (var arrayItem in value)
        {
            writer.Write_riiayz(arrayItem);
        }
        writer.WriteArrayEnd(start);
    }

    public static void Write_v_rsariiayzssz(this ref MessageWriter writer, (string, (int, int, byte[])[], string, string) value)
    {
        // The signature describes a struct of string, array of (iiay) structs, string, string,
        // matching the field order written by Write_rsariiayzssz.
        writer.WriteSignature("(sa(iiay)ss)");
        writer.Write_rsariiayzssz(value);
    }

    public static void Write_rsariiayzssz(this ref MessageWriter writer, (string, (int, int, byte[])[], string, string) value)
    {
        writer.WriteStructureStart();
        writer.WriteString(value.Item1);
        // The nested array is written in place through the same by-ref writer, between the first
        // string and the last two.
        writer.Write_ariiayz(value.Item2);
        writer.WriteString(value.Item3);
        writer.WriteString(value.Item4);
    }

    public static void Write_arssz(this ref MessageWriter writer, (string, string)[] value)
    {
        var start = writer.WriteArrayStart(DBusType.Struct);
        foreach (var arrayItem in value)
        {
            writer.Write_rssz(arrayItem);
        }
        writer.WriteArrayEnd(start);
    }

    public static void Write_rssz(this ref MessageWriter writer, (string, string) value)
    {
        writer.WriteStructureStart();
        writer.WriteString(value.Item1);
        writer.WriteString(value.Item2);
    }
}
