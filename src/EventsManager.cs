using UnityEngine;

//Gerencia os eventos da fase: as mortes preparam um evento, o jogador o inicia na area
//e matar os inimigos do evento o vence (power ups ou vitoria da fase)

public class EventsManager : MonoBehaviour
{
    #region Variaveis

    public int eventsCount; //Eventos vencidos
    public bool eventPrep; //Evento posicionado, esperando o jogador
    public bool isEventing; //Evento em andamento

    [Header("Event Setup")]
    [SerializeField] private int killsToEvent = 10; //Mortes para preparar um evento
    [SerializeField] private int eventEnemies = 5; //Inimigos a matar no evento (mais eventsCount)
    [SerializeField] private int eventsToWin = 3; //Eventos para vencer a fase
    [SerializeField] private GameObject terrainPrefab; //Area do evento (TerrainEvents e Border)
    [SerializeField] private Transform[] eventSpots; //Posições possiveis do evento

    [Header("UI")]
    [SerializeField] private GameObject objectivePointer; //Seta até o evento
    [SerializeField] private GameObject eventUI; //Tela de aviso do evento
    [SerializeField] private GameObject winUI; //Tela de vitoria da fase
    [SerializeField] private PowerUpCanvas powerUpCanvas; //Escolha de power ups

    private int enemyCount; //Mortes fora de evento
    private int enemiesLeft; //Inimigos do evento ainda vivos
    private GameObject terrain; //Area do evento atual

    #endregion

    #region Custom Methods

    //Uma morte fora de evento; mortes suficientes preparam um evento
    public void EnemyCountIncrease()
    {
        enemyCount++;
        if (enemyCount >= killsToEvent && !eventPrep && !isEventing)
        {
            PrepareEvent();
        }
    }

    //Posiciona a area, liga a seta e pausa com a tela do evento (UIButtons.EventAccept continua)
    private void PrepareEvent()
    {
        eventPrep = true;
        enemyCount = 0;
        Transform spot = eventSpots[Random.Range(0, eventSpots.Length)];
        terrain = Instantiate(terrainPrefab, spot.position, terrainPrefab.transform.rotation);
        objectivePointer.SetActive(true);
        eventUI.SetActive(true);
        Time.timeScale = 0f;
    }

    //Chamado pelo TerrainEvents quando o jogador entra na area
    public void StartEvent()
    {
        eventPrep = false;
        isEventing = true;
        enemiesLeft = eventEnemies + eventsCount;
        objectivePointer.SetActive(false);
    }

    //Um inimigo do evento morreu; sem nenhum restante o evento é vencido
    public void EnemyEventDecrease()
    {
        if (!isEventing)
        {
            return;
        }
        enemiesLeft--;
        if (enemiesLeft <= 0)
        {
            isEventing = false;
            eventsCount++;
            Destroy(terrain);
            if (eventsCount >= eventsToWin)
            {
                winUI.SetActive(true);
                Time.timeScale = 0f;
            }
            else
            {
                powerUpCanvas.gameObject.SetActive(true);
                powerUpCanvas.PlacePowerUps();
            }
        }
    }

    //O jogador saiu da Border: o evento acaba sem recompensa
    public void EventFail()
    {
        if (!isEventing)
        {
            return;
        }
        isEventing = false;
        Destroy(terrain);
    }

    #endregion
}
