/*
 * Drives one player body: each frame it sets the Rigidbody2D velocity from the mapping's movement
 * axes and turns the attached arm toward the mouse or the right stick. SetMapping must run before
 * SetLeftArm, because the arm's ProjectileController is given whatever mapping is held at that
 * moment. A mapping must also be present before the first Update. Until SetLeftArm supplies an
 * arm, the rotation step is skipped.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharacterController : MonoBehaviour
{
    [SerializeField] private float _movementForce;
    [SerializeField] private ControllerMapping _mapping;
    [SerializeField] private Animator _leftLeg;
    [SerializeField] private Animator _RightLeg;
    [SerializeField] private GameObject _leftArmConnector;
    private Transform _cameraTransform;
    private GameObject _arm;
    private Rigidbody2D _rig;
    [SerializeField] private Transform _armRotationTransform;
    [SerializeField] private ProjectileController _projectileController;

    // Start is called before the first frame update
    void Start()
    {
        _cameraTransform = Camera.main.transform;
        TryGetComponent<Rigidbody2D>(out _rig);
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePosition();
        UpdateArmRotation();
    }

    public void SetMapping(ControllerMapping mapping)
    {
        _mapping = mapping;
    }

    public void SetLeftArm(GameObject arm)
    {
        _arm = arm;
        // Passing false keeps the arm prefab's local position and rotation relative to the
        // connector, instead of keeping the place where it was spawned.
        _arm.transform.SetParent(_leftArmConnector.transform,false);
        _projectileController = _arm.GetComponent<ProjectileController>();
        _projectileController.SetMapping(_mapping);
        // Hands the arm this body's LimbController so that shot recoil scales with the number of
        // missing limbs.
        _projectileController.SetController(GetComponent<LimbController>());
        _armRotationTransform = _projectileController.GetArmRotTransform();
    }

    private void UpdatePosition()
    {
        float vert = Input.GetAxis(_mapping.getVertical());
        float horz = Input.GetAxis(_mapping.getHorizontal());

        // Velocity is overwritten rather than added to, so the body stops as soon as both axes
        // read zero. For example, vert 1 and horz 0 with force 5 give 5 units per second along the
        // body's up axis.
        _rig.velocity =  transform.up * (vert * _movementForce) + transform.right * (horz * _movementForce);
    }

    private void UpdateArmRotation()
    {
        if (_armRotationTransform != null)
        {
            if (_mapping.isUsingMouse())
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                
                Vector3 dir = _armRotationTransform.position - mousePosition;
                // LookRotation with this direction points the arm's up axis away from the mouse,
                // and the 180 degree turn below flips it to face the cursor.
                _arm.transform.rotation = Quaternion.LookRotation(Vector3.forward, dir);
                
                _arm.transform.Rotate(0, 0, 180);
            }
            else
            {
                float horz = CrossPlatformInputManager.GetAxis(_mapping.getLookHorizontal());
                float vert = CrossPlatformInputManager.GetAxis(_mapping.getLookVertical());
                if (horz != 0 || vert != 0)
                {
                   // Atan2(-x, y) measures counter-clockwise from the up axis, as Euler's z turns,
                   // matching sprites that face up.
                   float angular = Mathf.Atan2(-horz, vert) * Mathf.Rad2Deg;
                   // The interpolation factor is deltaTime times 10, about 0.17 at 60 fps, so the
                   // arm eases toward the stick angle. When the stick is centred the arm keeps its
                   // last angle.
                   _arm.transform.rotation = Quaternion.Slerp(_arm.transform.rotation, Quaternion.Euler(0, 0, angular), Time.deltaTime * 10);
                }
            }
        }
    }

    private void UpdatePlayerSprite()
    {
        
    }
}
