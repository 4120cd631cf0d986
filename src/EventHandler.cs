/// <summary>
/// These listeners are static and outlive scene objects, so every subscriber removes itself in
/// OnDisable.
/// </summary>
public class EventHandler
{
    public static EventListener OnStart = new EventListener();
    public static EventListener OnGamePaused = new EventListener();
    public static EventListener OnGameResume = new EventListener();
    public static EventListener OnEnemyDead = new EventListener();
    public static EventListener OnLevelComplete = new EventListener();
    public static EventListener OnLevelFail = new EventListener();
    public static EventListener OnPlayerSpawn = new EventListener();

    //Extensions
    public static EventListener OnCurrencyUpdate = new EventListener();
    public static EventListener<LorneVex.CraftableItem> OnShowItemDetail = new EventListener<LorneVex.CraftableItem>();
    public static EventListener OnItemCrafted = new EventListener();
    public static EventListener OnItemPicked = new EventListener();
    /// <summary>
    /// Carries the ID of the craftable item whose quantity changed.
    /// </summary>
    public static EventListener<int> OnItemUsed = new EventListener<int>();
}
