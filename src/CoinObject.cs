/*
 * Collects a coin on any 2D trigger entry, whatever entered. It plays a sound, spawns the hit
 * effect at the coin, hides the coin and adds one to the in-game coin count.
 */
using UnityEngine;

public class CoinObject : MonoBehaviour
{
    public GameObject FX_Item_Gold_hit;

    public void OnTriggerEnter2D(Collider2D other)
    {
        AudioController.Play("SFX_Bonus");

        // 파티클 출력
        GameObject particle = Instantiate(FX_Item_Gold_hit);
        particle.transform.position = transform.position;

        
        gameObject.SetActive(false);
        MonoSingleton<InGameManager>.Instance.SetCoin(1);
    }
}
