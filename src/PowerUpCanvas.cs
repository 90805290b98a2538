/*
 * Offers random power-up cards. Enabling the canvas pauses time and draws three distinct prefab
 * indices. PlacePowerUps then instantiates two of them, or all three when isFixedEvent is set, so
 * it must run after an enable.
 */
using UnityEngine;

public class PowerUpCanvas : MonoBehaviour
{
    [SerializeField] private GameObject[] powerupPrefabs;
    private int prefab1, prefab2, prefab3;
    public bool isFixedEvent;
    [SerializeField] private GameObject panel1, panel2, panel3;

    private void OnEnable()
    {
        RandomizePowerUps();
        Time.timeScale = 0f;

    }

    private void RandomizePowerUps()
    {
        // All three indices are redrawn until they differ, so the array needs at least three
        // entries for the loop to end.
        do
        {
            prefab1 = Random.Range(0, powerupPrefabs.Length);
            prefab2 = Random.Range(0, powerupPrefabs.Length);
            prefab3 = Random.Range(0, powerupPrefabs.Length);
        }
        while (prefab1 == prefab2 || prefab1 == prefab3 || prefab2 == prefab3);
    }

    public void PlacePowerUps()
    {
        // Power up panel 1
        GameObject p1 = Instantiate(powerupPrefabs[prefab1]);
        // Passing false keeps the prefab's local layout under the panel, and the zero anchored
        // position then puts its pivot on the panel's anchors.
        p1.transform.SetParent(panel1.transform, false);
        p1.SetActive(true);
        p1.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0,0);

        // Power up panel 2
        GameObject p2 = Instantiate(powerupPrefabs[prefab2]);
        p2.transform.SetParent(panel2.transform, false);
        p2.SetActive(true);
        p2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        // In case it's a fixed event, show third power up
        if (isFixedEvent)
        {
            GameObject p3 = Instantiate(powerupPrefabs[prefab3]);
            p3.transform.SetParent(panel3.transform, false);
            p3.SetActive(true);
            p3.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }     
    }
}
