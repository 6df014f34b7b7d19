/*
 * Captures the starting pose of the object and of its child Obj in Start. resetPosAndAngle puts
 * both back and freezes them as kinematic, while movable hands them back to physics. An object
 * named Hitter also freezes and releases its own rigidbody. resetPosAndAngle relies on Start
 * having run first, since the poses are captured there.
 */
using UnityEngine;

public class TouchObject : MonoBehaviour
{
    Vector3 firstPos;
    Vector3 firstAngle;

    Vector3 childFirstPos;
    Vector3 childFirstAngle;

    void Start()
    {
        if (name == "Hitter")
        {
            GetComponent<Renderer>().rigidbody.isKinematic = true;
        }
        transform.FindChild("Obj").renderer.rigidbody.isKinematic = true;

        firstPos = transform.position;
        firstAngle = transform.eulerAngles;

        childFirstPos = transform.FindChild("Obj").position;
        childFirstAngle = transform.FindChild("Obj").eulerAngles;
    }

    public void resetPosAndAngle()
    {
        if (name == "Hitter")
        {
            GetComponent<Renderer>().rigidbody.isKinematic = true;
        }
        transform.FindChild("Obj").renderer.rigidbody.isKinematic = true;

        transform.position = firstPos;
        transform.eulerAngles = firstAngle;

        transform.FindChild("Obj").position = childFirstPos;
        transform.FindChild("Obj").eulerAngles = childFirstAngle;

    }

    public void movable()
    {
        if (name == "Hitter")
        {
            GetComponent<Renderer>().rigidbody.isKinematic = false;
        }
        transform.FindChild("Obj").renderer.rigidbody.isKinematic = false;
    }
}
