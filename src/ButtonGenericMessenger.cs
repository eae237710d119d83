/*
 * Stores a target object, a method name and an optional int array, and on click calls that method
 * on the target through Unity's SendMessage, passing the array only when one was set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonGenericMessenger : MonoBehaviour
{
    private GameObject target;
    private string message = "";
    private int[] values;

    public void Set(GameObject _target, string _message)
    {
        target = _target;
        message = _message;
        values = null;
    }

    public void Set(GameObject _target, string _message, int[] _values)
    {
        target = _target;
        message = _message;
        values = _values;
    }

    public void OnClick()
    {
        // An unset target or an empty message makes the click do nothing.
        if (target != null && message != "")
        {
            if (values != null)
            {
                target.SendMessage(message, values);
            }
            else
            {
                target.SendMessage(message);
            }
        }
    }
}
