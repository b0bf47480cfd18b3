/*
 * A slot on the body that holds one Limb, which starts as its first child. It keeps the owning
 * LimbController's missing-limb count in step: detaching adds one and attaching subtracts one. The
 * slot type and the limb's offset are recorded in Start from the starting limb and are kept after
 * that limb leaves.
 */
using UnityEngine;

public class LimbConnector : MonoBehaviour
{
    private Limbs _limbType;
    private Limb _limb;
    private Vector3 _localLimbPos;
    private LimbController _limbController;
    // Start is called before the first frame update
    void Start()
    {
        _limb = transform.GetChild(0).GetComponent<Limb>();
        _limbType = (Limbs) _limb._limbType;
        _localLimbPos = _limb.transform.position - transform.position;
        
    }

    public void SetLimbController(LimbController cont)
    {
        _limbController = cont;
    }

    public Limbs GetLimbType()
    {
        return _limbType;
    }

    public bool HasLimb()
    {
        return _limb != null;
    }

    public void Detach()
    {
        if (_limb != null)
        {
            _limb.Detach();
            _limb = null;
            _limbController.limbCount++;
            
        }
    }

    public void Attach(Limb limb)
    {
        // Limbs still within their post-detach delay are ignored without notice, and the count
        // stays unchanged.
        if (limb._canAttach)
        {
            limb.Attach(transform);
            limb.transform.localPosition = _localLimbPos;
            _limb = limb;
            _limbController.limbCount--;
        }
    }
}
