using System;

/// <summary>
/// Used to store the col/row string from the sheets into somthing we can use in code
/// </summary>
public class MPosition: IDisposable
{
    /// <summary>
    /// Two positions are equal when both col and row match, whatever the instances; Equals and
    /// GetHashCode below follow the same rule.
    /// </summary>
    public int col;
    public int row;

    public MPosition(int col, int row)
    {
        this.col = col;
        this.row = row;
    }

    public static bool operator ==(MPosition v1, MPosition v2)
    {
        // A null side equals only another null.
        return (object)v1 == null ? (object)v2 == null : v1.Equals(v2);
    }

    public static bool operator !=(MPosition v1, MPosition v2)
    {
        return !(v1 == v2);
    }

    public override bool Equals(object obj)
    {
        MPosition test = obj as MPosition;
        // The cast to object makes this a reference null check instead of the overloaded == above,
        // which calls back into Equals.
        return (object)test != null && col == test.col && row == test.row;
    }

    public override int GetHashCode()
    {
        // Equal positions give equal hashes. For example, col 1 and row 2 give 13*7+1 = 92, then
        // 92 + (92*7+2) = 738.
        int hash = 13;
        hash = (hash * 7) + col.GetHashCode();
        hash += (hash * 7) + row.GetHashCode();
        return hash;
    }

    #region Dispose
    // Implement IDisposable.
    public virtual void Dispose()
    {
        Dispose(disposing: true);
        // This stops the finalizer from running Dispose a second time after an explicit call.
        GC.SuppressFinalize(this);
    }
    
    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer.
    public virtual void Dispose(bool disposing)
    {
        if (disposing == true)
        {
            // Call the private method to free unmanaged resources.
            __ReleaseResources();
        }

        // Call the private method to free unmanaged resources.
        __ReleaseResources();
    }
    
    // Use C# destructor syntax for finalization code.
    // This destructor will run only if the Dispose method
    // does not get called.
    ~MPosition()
    {
        Dispose(disposing: false);
    }

    private void __ReleaseResources()
    {

    }
    #endregion
}
