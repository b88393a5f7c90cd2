using System;

namespace CaldeLia.Math.Trees {

    /// <summary>
    /// tree item which tells when it changes
    /// </summary>
    public interface IChangingTreeItem {

        /// <summary>
        /// raised when the item changed, e.g. its location
        /// </summary>
        event Action<IChangingTreeItem> ItemChanged;
    }
}
