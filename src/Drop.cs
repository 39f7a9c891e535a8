/*
 * Wraps one pooled pickup object. Init tags its ListObject with a type and index and hides the
 * object; Activate shows it at a position; the other members hide it, query it or move it
 * vertically.
 */
using UnityEngine;

public class Drop
{
    private GameObject item;
    private ListObject listObject;

    public Drop()
    {
    }

    public void Init(GameObject gameObject, DropTypes currentType, int index)
    {
        item = gameObject;
        item.SetActiveRecursively(false);
        listObject = item.GetComponent<ListObject>();
        listObject.Index = index;
        listObject.Type = (int)currentType;
    }

    public void Activate(Vector3 position)
    {
        item.SetActiveRecursively(true);
        // Lifts the item 0.025 units above the given point.
        position.y += 0.025f;
        item.transform.position = position;
    }

    public void Inactivate()
    {
        item.SetActiveRecursively(false);
    }

    public bool IsActive()
    {
        return item.active;
    }

    public void MoveY(float y)
    {
        item.transform.Translate(0,y,0);

    }

    public float GetPositionY()
    {
        return item.transform.position.y;
    }
}
