/*
 * Gives an asteroid hit points that drop by one per qualifying hit, with a cooldown between hits.
 * It recolors the asteroid once hp falls to half and removes it when hp reaches zero or when it
 * touches objects on certain layers. Collisions start the Damage coroutine, which lowers hp, and
 * FixedUpdate reads hp to recolor and destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public bool small;
    public bool rotate;

    public int maxHP;
    private int hp;
    public bool damageable;
    private bool canBeDamaged; 
    public float destroyCooldown;

    private MeshRenderer _rend;
    private Color newColor;

    

    // Use this for initialization
    void Start()
    {
        _rend = GetComponent<MeshRenderer>();
        newColor = _rend.materials[0].color;
        
        // With damageable false this flag never becomes true, so hp never drops.
        canBeDamaged = damageable;
        hp = maxHP;
        
        if (rotate)
        transform.rotation = Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
    }

    void FixedUpdate()
    {
        if (hp <= 0)
        {
            Destroy(gameObject);
        }

        // Integer division: a maxHP of 5 gives 2, so the color changes once hp is 2 or less.
        if (hp <= (maxHP/2))
        {
            newColor = new Color(0.82f, 0.25f, 0.50f, 1.00f);
            _rend.materials[0].color = newColor;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == 8 || other.gameObject.layer == 9)
            Destroy(gameObject);
        else
        {
            print("bullet hit");
            Destroy(other.gameObject);
            if (canBeDamaged)
            {
                canBeDamaged = false;
                StartCoroutine(Damage());
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 17)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Damage()
    {
        hp--;
        yield return new WaitForSeconds(destroyCooldown);
        canBeDamaged = true;
    }
}
