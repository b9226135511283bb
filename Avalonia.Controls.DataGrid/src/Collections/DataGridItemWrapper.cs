namespace Avalonia.Collections;

/// <summary>
/// Represents a wrapper around an item in a DataGrid.
/// </summary>
/// <remarks>
/// Two wrappers are equal when they wrap the same item instance.
/// </remarks>
/// <seealso cref="IDataGridCollectionView"/>
public sealed class DataGridItemWrapper
{
    /// <summary>
    /// Gets the data item wrapped by the <see cref="DataGridItemWrapper"/>.
    /// </summary>
    /// <value>
    /// An <see cref="object"/> representing the data item associated with this wrapper.
    /// </value>
    public object? Item { get; init; }

    private bool Equals(DataGridItemWrapper other)
    {
        // Item is typed object, so == compares references even when the item overrides Equals; two
        // wrappers holding null are equal.
        return Item == other.Item;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(this, obj))
            return true;
        return obj is DataGridItemWrapper other && Equals(other);
    }

    public override int GetHashCode()
    {
        // The same instance always gives the same hash, so equal wrappers hash alike; a null item
        // hashes to 0.
        return Item?.GetHashCode() ?? 0;
    }
}
