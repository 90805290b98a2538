/*
 * A spinning shield that refills to maxHealth each time it is enabled and turns itself off once
 * shieldHealth reaches zero or below.
 */
using UnityEngine;

public class ShieldBoss : MonoBehaviour
{
    public int maxHealth = 15;
    public int shieldHealth;
    [SerializeField] float rotateSpeed = 30f;
    private void OnEnable() {
        shieldHealth = maxHealth;
    }

    void Update()
    {
        if(shieldHealth <= 0)
        {
            gameObject.SetActive(false);
        }
        transform.Rotate(0, rotateSpeed * Time.deltaTime, 0f);
    }
}
