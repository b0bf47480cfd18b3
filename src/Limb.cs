/*
 * A detachable body part that is kinematic while worn. When knocked off it becomes a dynamic,
 * collidable physics object, and it can be picked up again only after a short delay. Its type
 * comes from the serialized integer cast to Limbs.
 */
using System.Collections;
using UnityEngine;

public class Limb : MonoBehaviour
{
    [SerializeField] public int _limbType;
    private Limbs _type;

    private Vector3 _origionalLocalPos;
    private Quaternion _origionalLocalRot;
    private Rigidbody2D _rig;
    private BoxCollider2D _col;
    public bool _canAttach;

    void Start()
    {
        tag = "Limb";
        _type = (Limbs) _limbType;
        // The starting pose is stored but never read.
        _origionalLocalPos = transform.localPosition;
        _origionalLocalRot = transform.localRotation;
        TryGetComponent<Rigidbody2D>(out _rig);
        TryGetComponent<BoxCollider2D>(out _col);

        _rig.bodyType = RigidbodyType2D.Kinematic;
    }

    public Limbs GetLimbType()
    {
        return _type;
    }

    public void Attach(Transform parent)
    {
        // Clearing the flag stops any connector from taking this limb again until it has been
        // detached.
        _canAttach = false;
        _col.enabled = false;
        transform.SetParent(parent);
        _rig.velocity = Vector3.zero;
        _rig.bodyType = RigidbodyType2D.Kinematic;
    }

    public void Detach()
    {
        _col.enabled = true;
        transform.SetParent(null);
        _rig.bodyType = RigidbodyType2D.Dynamic;
        // An impulse of 10 along the limb's own down direction throws it off the body.
        _rig.AddForce(-transform.up * 10,ForceMode2D.Impulse);
        StartCoroutine(StartCanAttachTimer());  
    }

    private IEnumerator StartCanAttachTimer()
    {
        // The collider is already enabled at this point, so this delay keeps a limb still
        // overlapping the body from being caught by its trigger and reattached at once.
        yield return new WaitForSeconds(0.5f);
        _canAttach = true;
    }
}
