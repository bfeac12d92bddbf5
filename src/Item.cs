/*
 * Awake calls the virtual SetItemType, so each subclass's itemType is set before any Start runs.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    protected string itemType;

    private void Awake()
    {
        SetItemType();
    }

    public string GetItemType()
    {
        return itemType;
    }

    public virtual void SetItemType() { }

}
