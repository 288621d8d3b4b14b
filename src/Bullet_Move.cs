using UnityEngine;

/// <summary>
/// A bullet flies along its own forward axis and is removed after lifeTime seconds.
/// </summary>
public class Bullet_Move : MonoBehaviour
{
    public enum BulletType
    {
        PistolBullet,
        RifleBullet,
        SMGBullet,
        MachineGunBullet
    }

    public BulletType BT;
    public float speed = 60f;
    public float lifeTime = 2f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
