using UnityEngine;
using System.Collections;

// A switch (tagged "switch"), a child of the object it turns on and off (its lamp).
public class Switch : MonoBehaviour
{
    private SwitchableObject attachedObject;
    private GameObject switchOperator;      // who flipped it last
    private bool isMarked;

    public SwitchableObject GetAttachedObject()
    {
        if (attachedObject == null)
        {
            attachedObject = transform.parent.GetComponent<SwitchableObject>();
        }
        return attachedObject;
    }

    public bool IsOn()
    {
        return GetAttachedObject().IsOn;
    }

    public bool IsOff()
    {
        return GetAttachedObject().IsOff;
    }

    public GameObject GetSwitchOperator()
    {
        return switchOperator;
    }

    public void ToggleOnOff(GameObject switchOperator)
    {
        this.switchOperator = switchOperator;

        if (IsOn())
        {
            GetAttachedObject().SwitchOff(switchOperator);
        }
        else
        {
            GetAttachedObject().SwitchOn(switchOperator);
        }

        SwitchListeners.Notify(this);
    }

    // Shows the player which switch GhostFace is on his way to: it glows for a moment.
    public void MarkAsTouched()
    {
        if (!isMarked && renderer != null)
        {
            StartCoroutine(Glow());
        }
    }

    IEnumerator Glow()
    {
        isMarked = true;
        Color color = renderer.material.color;
        renderer.material.color = Color.green;
        yield return new WaitForSeconds(0.5f);
        renderer.material.color = color;
        isMarked = false;
    }
}
