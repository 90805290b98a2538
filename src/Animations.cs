using UnityEngine;

public class Animations : MonoBehaviour
{
    private void Start()
    {

    }


    private void Update()
    {
        
    }

    //Metodo para deletar objeto de animação do inimigo
    public void RemoveAnimation()
    {
        // Only this object is destroyed, so the enemy that spawned the animation keeps running.
        Destroy(this.gameObject);
    }
}
