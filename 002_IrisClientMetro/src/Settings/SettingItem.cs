namespace IrisClientMetro.Settings
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  /// <summary>
  /// A wrapper class for xml file setting.
  /// </summary>
  public class SettingItem
  {
    private string m_strName;
    private object m_objValue;
    private Collection<SettingItem> m_clnChildItems;

    /// <summary>
    /// Gets or sets the name of the item.
    /// </summary>
    public string Name
    {
      get
      {
        return this.m_strName;
      }

      set
      {
        this.m_strName = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of the item.
    /// </summary>
    public object Value
    {
      get
      {
        return this.m_objValue;
      }

      set
      {
        this.m_objValue = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the SettingItem class. 
    /// </summary> 
    public SettingItem()
    {
      this.m_strName = "";
      this.m_clnChildItems = new Collection<SettingItem>();
      // A default item holds its own child collection as its value, which is what lets Find
      // descend into it.
      this.m_objValue = m_clnChildItems;
    }

    /// <summary>
    /// Initializes a new instance of the SettingItem class. 
    /// </summary> 
    public SettingItem(string strName, object objValue)
    {
      this.m_strName = strName;
      this.m_clnChildItems = new Collection<SettingItem>();
      this.m_objValue = objValue;
    }

    /// <summary>
    /// Gets the count of children item.
    /// </summary> 
    /// <returns>The count of children item.</returns> 
    public int ChildCount()
    {
      return this.m_clnChildItems.Count;
    }

    /// <summary>
    /// Converts the children item to an array.
    /// </summary> 
    public SettingItem[] ChildrenToArray()
    {
      // Returns null, not an empty array, when there are no children.
      SettingItem[] SetItemArr = null;
      if (this.m_clnChildItems.Count > 0)
      {
        SetItemArr = new SettingItem[this.m_clnChildItems.Count];
        this.m_clnChildItems.CopyTo(SetItemArr, 0);
      }

      return SetItemArr;
    }

    /// <summary>
    /// Add a setting item to children list.
    /// </summary> 
    /// <param name="item">Setting item to be added.</param>
    /// <returns>The count of children item.</returns> 
    public int Add(SettingItem item)
    {
      this.m_clnChildItems.Add(item);
      return this.m_clnChildItems.Count;
    }

    /// <summary>
    /// Find a setting item with the specified name.
    /// </summary> 
    /// <param name="strName">The name of the item to be found.</param>
    /// <returns>The setting item with the specified name.</returns> 
    public SettingItem Find(string strName)
    {
      if (Name == strName)
      {
        return this;
      }

      // Only a value that is a child collection is searched, so a leaf, or an item whose value was
      // replaced, is not descended into.
      if (this.Value is Collection<SettingItem>)
      {
        Collection<SettingItem> clnSetItem = this.Value as Collection<SettingItem>;
        for (int i = 0; i < clnSetItem.Count; i++)
        {
          SettingItem item = clnSetItem[i].Find(strName);
          if (item != null)
          {
            return item;
          }
        }
      }

      return null;
    }
  }
}
