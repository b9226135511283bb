/*
 * Converts between D-Bus type signatures and CLR values and types. Infer looks at a value at run
 * time for variants, structs and struct-convertible records, then falls back to ForType. ForType
 * works from the static type alone and recurses through enums, dictionaries, arrays and lists.
 * Split uses EndOfType to cut a signature into complete types, and ClrType uses Split to find a
 * dictionary's key and value types. DBusStructSignatureRegistry is shared state read by both Infer
 * and ForType, so a registered signature takes precedence over one built from the value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Avalonia.DBus;

/// <summary>
/// D-Bus type signatures: working one out from a CLR value, splitting one into its complete
/// types, and the CLR type a read value of a signature gets.
/// </summary>
internal static class DBusSignature
{
    /// <summary>
    /// Appends each value's signature in order, so { 1, "a" } gives "is" and an empty array gives
    /// an empty string.
    /// </summary>
    public static string Infer(object[] values)
    {
        var sb = new StringBuilder();
        foreach (var value in values)
            sb.Append(Infer(value));
        return sb.ToString();
    }

    public static string Infer(object value)
    {
        ArgumentNullException.ThrowIfNull(value);
        switch (value)
        {
            case DBusVariant:
                return "v";
            case DBusStruct s:
            {
                var sb = new StringBuilder("(");
                foreach (var field in s)
                    sb.Append(Infer(field));
                return sb.Append(')').ToString();
            }
            case IDBusStructConvertible c:
                // With a registered signature, ToDbusStruct is never called; otherwise the struct
                // is built and its fields are inferred one by one.
                return DBusStructSignatureRegistry.TryGet(c.GetType(), out var registered) ? registered : Infer(c.ToDbusStruct());
        }

        var type = value.GetType();
        if (type.IsGenericType && value is IList list && type.GetGenericArguments()[0] == typeof(DBusStruct))
        {
            // A list of bare structs carries no element signature of its own: take the first one's.
            if (list.Count == 0)
                throw new NotSupportedException("The signature of an empty List<DBusStruct> cannot be inferred.");
            return "a" + Infer(list[0]!);
        }

        return ForType(type) ?? throw new NotSupportedException($"No D-Bus signature for {type}.");
    }

    /// <summary>
    /// The signature of a CLR type, or null when the type alone does not give one.
    /// </summary>
    public static string? ForType(Type type)
    {
        // An enum is replaced by its underlying type, so an int-backed enum gives "i".
        if (type.IsEnum)
            type = Enum.GetUnderlyingType(type);
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Byte: return "y";
            case TypeCode.Boolean: return "b";
            case TypeCode.Int16: return "n";
            case TypeCode.UInt16: return "q";
            case TypeCode.Int32: return "i";
            case TypeCode.UInt32: return "u";
            case TypeCode.Int64: return "x";
            case TypeCode.UInt64: return "t";
            case TypeCode.Double: return "d";
            case TypeCode.String: return "s";
        }
        if (type == typeof(DBusObjectPath))
            return "o";
        if (type == typeof(DBusVariant))
            return "v";
        if (DBusStructSignatureRegistry.TryGet(type, out var registered))
            return registered;
        // Walking base types lets a class derived from Dictionary<string, DBusVariant> still give
        // "a{sv}". If either the key or the value has no signature, the whole dictionary gets
        // null.
        for (var t = type; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var args = t.GetGenericArguments();
                var key = ForType(args[0]);
                var value = ForType(args[1]);
                return key == null || value == null ? null : "a{" + key + value + "}";
            }
        }
        // The result is "a" plus the element signature: byte[] and List<byte> both give "ay". An
        // element type with no signature gives null.
        if (type.IsArray)
            return ForType(type.GetElementType()!) is { } e ? "a" + e : null;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return ForType(type.GetGenericArguments()[0]) is { } e ? "a" + e : null;
        return null;
    }

    /// <summary>
    /// Splits a signature into its single complete types: "sa{sv}(ii)" gives s, a{sv} and (ii).
    /// </summary>
    public static List<string> Split(string signature)
    {
        var result = new List<string>();
        for (int i = 0; i < signature.Length;)
        {
            int end = EndOfType(signature, i);
            result.Add(signature.Substring(i, end - i));
            i = end;
        }
        return result;
    }

    private static int EndOfType(string signature, int start)
    {
        int i = start;
        // Leading 'a' prefixes are skipped first, so a basic type ends one character later. For
        // example, "aai" from 0 ends at 3. A container instead ends at its matching close bracket.
        while (signature[i] == 'a')
            i++;
        if (signature[i] != '(' && signature[i] != '{')
            return i + 1;
        int depth = 0;
        // Depth counts from the first bracket. In "a{sv}i" from 0, depth reaches 1 at index 1 and
        // falls to 0 at index 4, so the result is 5.
        for (; i < signature.Length; i++)
        {
            if (signature[i] is '(' or '{')
                depth++;
            else if (signature[i] is ')' or '}' && --depth == 0)
                return i + 1;
        }
        // Reached when brackets never close, as in "(ii".
        throw new FormatException($"Unbalanced D-Bus signature '{signature}'.");
    }

    /// <summary>
    /// The CLR type that a value read for <paramref name="signature"/> gets.
    /// </summary>
    public static Type ClrType(string signature)
    {
        switch (signature[0])
        {
            case 'y': return typeof(byte);
            case 'b': return typeof(bool);
            case 'n': return typeof(short);
            case 'q': return typeof(ushort);
            case 'i': return typeof(int);
            case 'u': return typeof(uint);
            case 'x': return typeof(long);
            case 't': return typeof(ulong);
            case 'd': return typeof(double);
            case 's':
            case 'g': return typeof(string);
            case 'o': return typeof(DBusObjectPath);
            case 'v': return typeof(DBusVariant);
            case 'h': return typeof(int);
            case '(': return typeof(DBusStruct);
            case 'a' when signature[1] == '{':
                // Strips "a{" and the final "}" and splits the entry. "a{sv}" leaves "sv", giving
                // Dictionary<string, DBusVariant>.
                var entry = Split(signature.Substring(2, signature.Length - 3));
                return typeof(Dictionary<,>).MakeGenericType(ClrType(entry[0]), ClrType(entry[1]));
            case 'a':
                // Everything after the 'a' is the element signature, read recursively, so "aai"
                // gives List<List<int>>.
                return typeof(List<>).MakeGenericType(ClrType(signature.Substring(1)));
        }
        throw new NotSupportedException($"Unknown D-Bus type '{signature}'.");
    }
}
