/*
 * Holds bullet tuning values for one asset made from the asset menu. ProjectileController reads
 * them to scale a spawned bullet's size and speed and the shooter's recoil.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Bullet/BulletType")]
public class BulletType : ScriptableObject
{
   [SerializeField] private float bulletRecoil;
   [SerializeField] private float bulletSizeMod;
   [SerializeField] private float bulletSpeedMod;

   public float GetBulletRecoil()
   {
       return bulletRecoil;
   }

   public float GetBulletSizeMod()
   {
       return bulletSizeMod;
   }

   public float GetBulletSpeedMod()
   {
       return bulletSpeedMod;
   }
}
