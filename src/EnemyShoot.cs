/*
 * Fires an enemy's held Weapon by raycast at the player and mirrors its magazine state into
 * EnemyAI. Start finds the weapon under weaponHolder and loads its enemy animator controller.
 * Update then writes canFire, canReload, mustReload and attackRange for EnemyAI to act on.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour
{
    public Transform weaponHolder;
    private Weapon weapon;
    private EnemyAI AI;
    [SerializeField]
    private ParticleSystem propsImpact;
    public Animator anim;
    void Start()
    {
        weapon = weaponHolder.GetComponentInChildren<Weapon>();
        anim = GetComponent<Animator>();
        anim.runtimeAnimatorController = weapon.EnemyAnimator;
        AI = GetComponent<EnemyAI>();
    }

    private void Update()
    {
        AI.canFire = weapon.currentMagazine > 0;
        AI.canReload = weapon.currentMagazine < weapon.defaultMagazine;
        AI.mustReload = weapon.currentMagazine <= 0;
        AI.attackRange = weapon.range;
    }

    public void reload()
    {
        // Refilling the magazine and clearing isReloading lets AttackPlayer fire again.
        weapon.currentMagazine = weapon.defaultMagazine;
        AI.isReloading = false;
    }

    public void shoot()
    {
        weapon.muzzleFlash.Emit(1);
        weapon.shoot();
        // fireRate also sets the spread: at 0.2, the x offset falls in -0.2..0.2 and the aim
        // height lands 0..1.0 above the player's pivot.
        Vector3 DirectionShoot = (AI.player.position + Vector3.up * 0.8f + new Vector3(Random.Range(-weapon.fireRate, weapon.fireRate), Random.Range(-0.8f, weapon.fireRate), 0)) - weapon.canon.position;
        if (Physics.Raycast(weapon.canon.position, DirectionShoot, out RaycastHit hit, weapon.range))
        {
            Instantiate(propsImpact, hit.point, Quaternion.LookRotation(hit.normal)).Emit(1);
            Debug.Log(this.gameObject.name + " a touché " + hit.collider.name);
            if (hit.collider.tag == "Player")
            {
                // Only Player-tagged colliders take damage.
                hit.collider.GetComponent<Status>().Takedamages(weapon.damage);
            }
        }
    }
    public void GetWeapon(GameObject _weapon)
    {

        GameObject gun = Instantiate(_weapon, weaponHolder);
        weapon = gun.GetComponent<Weapon>();
        anim.runtimeAnimatorController = weapon.EnemyAnimator;
    }
}
