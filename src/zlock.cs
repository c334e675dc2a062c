/*
 * Records the starting z position at start. Each physics step rebuilds the rigidbody's rotation
 * quaternion, first without its y component and then without its x component, leaving only its z
 * and w parts.
 */
using UnityEngine;

public class zlock : MonoBehaviour
{
    private float posZInicial;

    public virtual void Start ()
    {
        posZInicial = this.rigidbody.position.z;
    }

    public virtual void FixedUpdate ()
    {
        this.rigidbody.rotation = new Quaternion(this.rigidbody.rotation.x, 0, this.rigidbody.rotation.z, this.rigidbody.rotation.w);
        this.rigidbody.rotation = new Quaternion(0, this.rigidbody.rotation.y, this.rigidbody.rotation.z, this.rigidbody.rotation.w);
    }

}
