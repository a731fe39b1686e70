namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status;

/// <summary>
/// Hands out up to ten sample slots, numbered 0 to 9; a true entry marks a slot in use.
/// </summary>
internal abstract class NetworkValuesSampleMap
{
    protected readonly bool[] _indexes;

    public NetworkValuesSampleMap()
    {
        _indexes = new bool[10];
    }

    /// <summary>
    /// Tries to allocate the next free index
    /// </summary>
    /// <returns>Allocated index</returns>
    /// <remarks>Returns null if no more indexes are available</remarks>
    protected int? TryAllocateIndex()
    {
        int? result = null;

        // Scans from 0, so the lowest free slot is always reused first; with slots 0 and 2 taken,
        // the next call returns 1.
        for (int i = 0; i < _indexes.Length; i++)
        {
            if (!_indexes[i])
            {
                _indexes[i] = true;
                result = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Releases the specified index
    /// </summary>
    /// <param name="index">Index to be released</param>
    protected void ReleaseIndex(int index)
    {
        // Indexes of 10 or more are ignored; a negative index throws IndexOutOfRangeException.
        if (index < _indexes.Length)
        {
            _indexes[index] = false;
        }
    }
}
