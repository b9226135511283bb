/*
 * Converts a relation entry, which is a relation type number plus a list of object references, to
 * and from a D-Bus struct with signature (ua(so)). The list methods map each item through the
 * single-struct methods, which hand the target list to AtSpiObjectReference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Avalonia.FreeDesktop.AtSpi.DBusXml;

internal sealed record AtSpiRelationEntry(uint RelationType,
	List<AtSpiObjectReference> Targets)
	: Avalonia.DBus.IDBusStructConvertible
{
	public const string Signature = "(ua(so))";

	public static AtSpiRelationEntry FromDbusStruct(Avalonia.DBus.DBusStruct value)
	{
		if (value == null)
			throw new ArgumentNullException(nameof(value));

		// Slot 0 must hold a boxed uint and slot 1 a list of DBusStruct, or the casts throw
		// InvalidCastException.
		return new AtSpiRelationEntry((uint)value[0], new List<AtSpiObjectReference>(((List<Avalonia.DBus.DBusStruct>)value[1]).Select(item => AtSpiObjectReference.FromDbusStruct(item))));
	}

	public Avalonia.DBus.DBusStruct ToDbusStruct()
	{
		// The field order follows Signature: the relation type comes first, then the targets
		// array.
		return new Avalonia.DBus.DBusStruct(new object[] { RelationType, AtSpiObjectReference.ToDbusArray(Targets) });
	}

	public static List<AtSpiRelationEntry> FromDbusArray(List<Avalonia.DBus.DBusStruct> value)
	{
		if (value == null)
			throw new ArgumentNullException(nameof(value));

		// An empty input gives an empty list, and a null item throws from FromDbusStruct.
		return new List<AtSpiRelationEntry>(value.Select(item => FromDbusStruct(item)));
	}

	public static List<Avalonia.DBus.DBusStruct> ToDbusArray(List<AtSpiRelationEntry> value)
	{
		if (value == null)
			throw new ArgumentNullException(nameof(value));

		return new List<Avalonia.DBus.DBusStruct>(value.Select(item => item.ToDbusStruct()));
	}
}
