/*
 * Fires the gun arm. On the frame the mapping's shoot key goes down it spawns a bullet at the
 * shoot origin, scales it by its BulletType, and pushes the owning body back, opposite the firing
 * direction. CharacterController.SetLeftArm assigns the mapping and LimbController, and a mapping
 * is required before the first Update.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ProjectileController : MonoBehaviour
{
    [SerializeField] private GameObject _bulletType;
    [SerializeField] private Transform _armRotTransform;
    [SerializeField] private Transform _shootOrigin;
    [SerializeField] private ControllerMapping _mapping;
    [SerializeField] private LimbController _limbController;

    // Update is called once per frame
    void Update()
    {
        CheckShoot();
    }

    public Transform GetArmRotTransform()
    {
        return _armRotTransform;
    }

    public void SetController(LimbController cont)
    {
        _limbController = cont;
    }
    
    public void SetMapping(ControllerMapping mapping)
    {
        _mapping = mapping;
    }

    private void CheckShoot()
    {
        if (Input.GetKeyDown(_mapping.GetShootKey()))
        {
            GameObject bullet =  SpawnBullet();
            BulletType type = bullet.GetComponent<Projectile>().GetBulletType();
            
            // Expects the Rigidbody2D two levels above the arm, which is the object holding the
            // connector that SetLeftArm parents the arm under.
            Rigidbody2D rig = transform.parent.parent.GetComponent<Rigidbody2D>();
            // For example, recoil 50 with limbCount 3 gives a force of 150 backward. Without a
            // LimbController the multiplier is 1.
            Vector2 recoil = -bullet.transform.up * (type.GetBulletRecoil() * (_limbController == null ? 1 : _limbController.GetLimbRecoilMod()));
            
            rig.AddForce(recoil);
        }
       
    }

    private GameObject SpawnBullet()
    {
        GameObject bullet =  Instantiate<GameObject>(_bulletType, _shootOrigin.position, _shootOrigin.rotation);
        float sizeMod =  bullet.GetComponent<Projectile>().GetBulletType().GetBulletSizeMod();
        float speedMod = bullet.GetComponent<Projectile>().GetBulletType().GetBulletSpeedMod();
        
        bullet.transform.localScale = new Vector3(sizeMod,sizeMod,sizeMod);
        bullet.transform.GetComponent<Projectile>().SetBulletSpeedMod(speedMod);
        return bullet;
    }
    
}
