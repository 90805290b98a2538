using UnityEngine;

//Script dos cristais do boss Dragão
//Basicamente, eles deixam o boss invulnerável enquanto existirem.
//Funde a Class Character

public class DragonCrystal : Character
{
    
    [SerializeField] private DragonBoss dragonBoss;

    private void Start()
    {
        
    }


    private void Update()
    {
        
    }

    //Funcionalidade de dano do crystal
    //Chama a base dos personagens
    public override void TakeDamage()
    {
        // Once every crystal is destroyed, DragonBoss sees none left and drops its
        // invulnerability.
        base.TakeDamage();
        AudioController.instance.PlaySFX(3);
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
