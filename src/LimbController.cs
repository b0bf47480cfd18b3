/*
 * Tracks a body's limbs through its connectors: each bullet collision knocks off one limb, and
 * touching a loose limb reattaches it to a free slot of the same type. Removal and attachment both
 * search the slots in the fixed order right arm, right leg, left leg, head, chest. limbCount
 * starts at 1, rises by one per missing limb, and is returned as the recoil multiplier for this
 * body's gun.
 */
using UnityEngine;

public class LimbController : MonoBehaviour
{
    [SerializeField] private LimbConnector _head,_chest, _rightArm,_leftArm, _rightLeg,_leftLeg;

    private Limbs _last = Limbs.None;
    /// <summary>
    /// For example, after two limbs are lost it is 3, so recoil is three times the bullet's base
    /// value.
    /// </summary>
    public int limbCount = 1;


    // Start is called before the first frame update
    void Start()
    {
        SetAllLimbControllerRefs();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Bullet"))
        {
            RemoveNextLimb();
        }
    }

    private void SetAllLimbControllerRefs()
    {
        _rightArm?.SetLimbController(this);
        _rightLeg?.SetLimbController(this);
        _leftLeg?.SetLimbController(this);
        _head?.SetLimbController(this);
        _chest?.SetLimbController(this);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Limb"))
        {
            Limb limb = other.gameObject.GetComponent<Limb>();

            if (_rightArm.GetLimbType() == limb.GetLimbType() && !_rightArm.HasLimb())
            {
                _rightArm.Attach(limb);
            } else if (_rightLeg.GetLimbType() == limb.GetLimbType() && !_rightLeg.HasLimb())
            {
                _rightLeg.Attach(limb);
            } else if (_leftLeg.GetLimbType() == limb.GetLimbType() && !_leftLeg.HasLimb())
            {
                _leftLeg.Attach(limb);
            } else if (_head.GetLimbType() == limb.GetLimbType() && !_head.HasLimb())
            {
                _head.Attach(limb);
            } else if (_chest.GetLimbType() == limb.GetLimbType() && !_chest.HasLimb())
            {
                _chest.Attach(limb);
            }
            else
            {
                // Reached when no slot of the limb's type is free, and the limb stays where it
                // lies.
                Debug.LogError("Sadly should not happen");
            }
            SetAllLimbControllerRefs();
        }
    }

    public float GetLimbRecoilMod()
    {
        return limbCount;
    }

    private void RemoveNextLimb()
    {
        if (_rightArm.HasLimb())
        {
            _rightArm.Detach();
        } else if (_rightLeg.HasLimb())
        {
            _rightLeg.Detach();
        } else if (_leftLeg.HasLimb())
        {
            _leftLeg.Detach();
        } else if (_head.HasLimb())
        {
            _head.Detach();
        } else if (_chest.HasLimb())
        {
            _chest.Detach();
        }
        else
        {
            Debug.Log("Game over");
            // With every searched slot empty, the next hit destroys the whole body object.
            Destroy(gameObject);
        }
        
    }
}
