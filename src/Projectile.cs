/*
 * A bullet that moves itself a fixed distance along its up axis each frame and tags itself
 * "Bullet" so LimbController can detect hits. It destroys itself on hitting an object tagged
 * Player or Building, or after _bulletDeathSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] private float _bulletStrength;
    [SerializeField] private BulletType _type;
    [SerializeField] private float _bulletDeathSeconds = 3f;
    void Start()
    {
        tag = "Bullet";
        StartCoroutine(killAfter());
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.up * _bulletStrength;
    }

    public void SetBulletSpeedMod(float mod)
    {
        // Called right after spawning. For example, strength 0.2 with mod 1.5 gives 0.3 units per
        // frame, and each further call multiplies again.
        _bulletStrength *= mod;
    }

    public BulletType GetBulletType()
    {
        return _type;
    }

    private IEnumerator killAfter()
    {
        yield return new WaitForSeconds(_bulletDeathSeconds);
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other)
    { 
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Building"))
        {
            Destroy(gameObject); 
        }
    }
}
