using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is non-generic and global, so it does not clash with List&lt;T&gt; from
/// System.Collections.Generic.
/// </summary>
internal class List {
    public List() {
    }
}
