/*
 * Keeps one persistent instance that applies the player's chosen look, either a ball or a
 * character, to every ball held by BallManager, and runs the shop's two snapping carousels. Init
 * splits itemPrefabs by PlayerInfo.isBall into ballList and characterList, which feed the
 * carousels and the random unlocks. The chosen item's name is stored in PlayerPrefs. GetItem reads
 * it back and Spawn swaps meshes, sounds and effects. In the shop scene LoadItems builds both
 * carousels; their callbacks lock or unlock each entry by purchase state, focus the saved one, and
 * pass centred entries to Select, which saves, buys or signals a shortage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static PurchaseManager Instance;

    public Sprite selectedSprite, deselectedSprite;
    public GameObject[] itemPrefabs;
    /// <summary>
    /// Reallocated in LoadItems with one slot per prefab, but nothing in this class fills it.
    /// </summary>
    public GameObject[] currentItems;

    /// <summary>
    /// The prefab most recently passed to Spawn, which is the look now on the balls.
    /// </summary>
    public GameObject currentActiveItem;

    /// <summary>
    /// Found by the "StarInfo" tag in GetBalance; Select plays its Holder animator trigger when
    /// coins are short, so GetBalance must have run before that branch.
    /// </summary>
    GameObject balanceInfoParent;
    private GameObject itemHolder;
    GameObject balanceInfo;
    GameObject removeAd;
    GameObject ballLockInfo;
    GameObject characterLockInfo;
    private ScrollRectSnap scrollRectSnap_Ball;
    private ScrollRectSnap scrollRectSnap_Character;

    /// <summary>
    /// Cleared at the start of each UnlockRandomCharacter call and handed to
    /// GameBehaviour.UniqueRandomNumber as its record of indices already drawn.
    /// </summary>
    List<int> randomCharacterUniquelist = new List<int>();

    /// <summary>
    /// Both lists are filled once in Init in itemPrefabs order, so index 0 of each is the first
    /// ball prefab or the first character prefab.
    /// </summary>
    List<GameObject> ballList = new List<GameObject>();
    List<GameObject> characterList = new List<GameObject>();

    const string ITEM_HOLDER_NAME = "UICharacterCanvas";
    const string LAST_PLAYER_TAG = "p_LastPlayer";
    const string BALANCE_TAG = "Balance";
    const string BALL_LOCK_INFO = "BallLockInfo";
    const string CHARACTER_LOCK_INFO = "CharacterLockInfo";

    /// <summary>
    /// Also forms the suffix of the PlayerPrefs flag key in GiveFreeCharacter.
    /// </summary>
    string FREE_CHARACTER_ID = "char1";

    /// <summary>
    /// Because the kept instance survives scene loads, Start and Init run only once, so ballList
    /// and characterList are never filled twice.
    /// </summary>
    private void Awake() {
        if (Instance == null) {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        } else {
            Destroy(gameObject);
        }
    }

    void Start() {
        Init();
    }

    /// <summary>
    /// On the main menu this re-spawns the saved look; in the shop it refreshes the balance and
    /// then builds fresh carousels.
    /// </summary>
    void OnLevelWasLoaded() {
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainMenu) { GetItem(); }
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Shop) {
            GetBalance();
            LoadItems();
        }
    }

    /// <summary>
    /// GetItem reads itemPrefabs directly, so it can run before the two lists are filled.
    /// </summary>
    private void Init() {
        GetItem();
        for (int i = 0; i < itemPrefabs.Length; i++) {
            PlayerInfo info = itemPrefabs[i].GetComponent<PlayerInfo>();
            if (info.isBall) {
                ballList.Add(itemPrefabs[i]);
            } else {
                characterList.Add(itemPrefabs[i]);
            }
        }
    }

    /// <summary>
    /// Searches only while removeAd is unset and ".removead" is owned; once the button is found and
    /// hidden, later calls skip the search.
    /// </summary>
    public void CheckToHideRemoveAd() {
        if (removeAd == null && IStore.IsPurchased(".removead")) {
            removeAd = GameObject.Find("RemoveAd");
            if (removeAd != null) {
                removeAd.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows every prefab's locker, then hides it for owned ones; it acts on the prefabs in
    /// itemPrefabs, and does nothing outside the shop scene.
    /// </summary>
    public void CheckItems() {
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Shop) {
            for (int i = 0; i < itemPrefabs.Length; i++) {
                PlayerInfo info = itemPrefabs[i].GetComponent<PlayerInfo>();
                Lock(info);
                if (IStore.IsPurchased(itemPrefabs[i].name)) { Unlock(info); }
            }
        }
    }

    public void LoadItems() {
        CheckToHideRemoveAd();
        // Each lookup runs only while its field is null; Unity objects destroyed with an old scene
        // compare equal to null, so each shop visit finds the new ones.
        if (itemHolder == null) { itemHolder = GameObject.FindGameObjectWithTag(ITEM_HOLDER_NAME); }
        if (ballLockInfo == null) { ballLockInfo = GameObject.FindGameObjectWithTag(BALL_LOCK_INFO); }
        if (characterLockInfo == null) { characterLockInfo = GameObject.FindGameObjectWithTag(CHARACTER_LOCK_INFO); }
        // Both lock notices start hidden; the select handlers show the one that matches an unowned
        // entry.
        ballLockInfo.SetActive(false); characterLockInfo.SetActive(false);
        currentItems = new GameObject[itemPrefabs.Length];
        //Ball ScrollRectSnap
        ScrollRectSnap ballScrollRectSnap = ScrollRectSnap.Create(ballList, (Canvas)itemHolder.GetComponent(typeof(Canvas)), PV.V_1_P25_1);
        // The two carousels share this setup and differ only in their item list, their vertical
        // placement and their handlers.
        ballScrollRectSnap.padding.x = 150f;
        ballScrollRectSnap.selectedItemZposition = 400f;
        ballScrollRectSnap.itemHolderRectTransform.transform.localPosition = PV.V_0_M250_0;
        // The handlers reach the carousel through scrollRectSnap_Ball, which is assigned only
        // after these subscriptions.
        ballScrollRectSnap.OnInitialized += OnInitializedBallTableView;
        ballScrollRectSnap.OnPanelSelect += OnBallPanelSelect;
        ballScrollRectSnap.OnSelect += OnBallSelect;
        ballScrollRectSnap.OnDeselect += OnBallDeselect;
        scrollRectSnap_Ball = ballScrollRectSnap;
        //Character ScrollRectSnap
        ScrollRectSnap characterScrollRectSnap = ScrollRectSnap.Create(characterList, (Canvas)itemHolder.GetComponent(typeof(Canvas)), PV.V_1_P25_1);
        characterScrollRectSnap.padding.x = 150f;
        characterScrollRectSnap.selectedItemZposition = 400f;
        characterScrollRectSnap.itemHolderRectTransform.transform.localPosition = PV.V_0_50_0;
        characterScrollRectSnap.OnInitialized += OnInitializedCharacterTableView;
        characterScrollRectSnap.OnSelect += OnCharacterSelect;
        characterScrollRectSnap.OnPanelSelect += OnCharacterPanelSelect;
        characterScrollRectSnap.OnDeselect += OnCharacterDeselect;
        scrollRectSnap_Character = characterScrollRectSnap;
    }

    /// <summary>
    /// For each ball entry this shows the locker and hides it again if the item is owned. The saved
    /// entry is centred by moving the scroll panel to the negative of its local position; for
    /// example, an entry at local x 300 puts the panel at x -300. That carousel then takes focus
    /// and the entry goes through Select.
    /// </summary>
    private void OnInitializedBallTableView() {
        for (int i = 0; i < scrollRectSnap_Ball.items.Length; i++) {
            GameObject item = scrollRectSnap_Ball.items[i];
            // Entry buttons stay off until OnBallSelect turns on the one that is centred.
            item.GetComponent<Button>().enabled = false;
            PlayerInfo info = item.GetComponent<PlayerInfo>();
            Lock(info);
            if (IStore.IsPurchased(item.name)) {
                Unlock(info);
            }
            if (item.name == GetLastPlayerName()) {
                Focus(scrollRectSnap_Ball);
                scrollRectSnap_Ball.scrollPanel.transform.localPosition = -item.transform.localPosition;
                Select(item.GetComponent<PlayerInfo>());
            }
        }
    }

    private void OnInitializedCharacterTableView() {
        for (int i = 0; i < scrollRectSnap_Character.items.Length; i++) {
            GameObject item = scrollRectSnap_Character.items[i];
            item.GetComponent<Button>().enabled = false;
            // Sets each model to the resting rotation that OnCharacterDeselect later animates back
            // to.
            item.GetComponent<PlayerInfo>().character.transform.localRotation = Quaternion.Euler(PV.V_0_M90_0);
            PlayerInfo info = item.GetComponent<PlayerInfo>();
            Lock(info);
            if (IStore.IsPurchased(item.name)) {
                Unlock(info);
            }
            if (item.name == GetLastPlayerName()) {
                scrollRectSnap_Character.scrollPanel.transform.localPosition = -item.transform.localPosition;
                Focus(scrollRectSnap_Character);
                Select(item.GetComponent<PlayerInfo>());
            }
        }
    }

    /// <summary>
    /// Leaves exactly one carousel focused; it writes to both fields, so both carousels must
    /// already exist.
    /// </summary>
    private void Focus(ScrollRectSnap s) {
        scrollRectSnap_Ball.isFocus = false;
        scrollRectSnap_Character.isFocus = false;
        s.isFocus = true;
    }

    private void OnBallPanelSelect() {
        Focus(scrollRectSnap_Ball);
    }

    private void OnCharacterPanelSelect() {
        Focus(scrollRectSnap_Character);
    }

    /// <summary>
    /// Turns on the centred entry's button and points CharacterRotation at its Character/Sphere
    /// child. Any exception from that lookup is caught and ignored. An owned ball is then applied
    /// through Select; an unowned one only shows the ball lock notice, so no purchase starts here.
    /// </summary>
    private void OnBallSelect(GameObject item) {
        Button button = item.GetComponent<Button>();
        PlayerInfo info = item.GetComponent<PlayerInfo>();
        button.enabled = true;
        if (CharacterRotation.Instance != null) {
            try {
                Transform selectedFor3D = info.transform.Find("Character").transform.Find("Sphere");
                CharacterRotation.Instance.characterTransform = selectedFor3D;
            } catch (System.Exception) {
            }
        }
        if (IStore.IsPurchased(item.name)) {
            ballLockInfo.SetActive(false);
            Select(info);
        } else {
            ballLockInfo.SetActive(true);
        }
    }

    /// <summary>
    /// Same flow as OnBallSelect, except CharacterRotation gets the PlayerInfo.character model
    /// directly.
    /// </summary>
    private void OnCharacterSelect(GameObject item) {
        Button button = item.GetComponent<Button>();
        PlayerInfo info = item.GetComponent<PlayerInfo>();
        if (CharacterRotation.Instance != null) {
            CharacterRotation.Instance.characterTransform = info.character.transform;
        }
        button.enabled = true;
        if (IStore.IsPurchased(item.name)) {
            characterLockInfo.SetActive(false);
            Select(info);
        } else {
            characterLockInfo.SetActive(true);
        }
    }

    private void OnBallDeselect(GameObject item) {
        item.GetComponent<Button>().enabled = false;
    }

    /// <summary>
    /// The enabled check limits the rotate-back to an entry that was actually selected, turning its
    /// model to the resting rotation over 0.5 s.
    /// </summary>
    private void OnCharacterDeselect(GameObject item) {
        if (item.GetComponent<Button>().enabled == true) {
            item.GetComponent<Button>().enabled = false;
            TransformService.Rotate(item.GetComponent<PlayerInfo>().character.transform, Quaternion.Euler(PV.V_0_M90_0), 0.5f, null);
        }
    }

    /// <summary>
    /// After the first-run grant, this spawns the first prefab whose name matches the saved name;
    /// if none matches, nothing spawns. GetLastPlayerName stores the first prefab's name whenever
    /// the saved name is empty.
    /// </summary>
    public void GetItem() {
        //will give every new player
        GiveFreeCharacter(FREE_CHARACTER_ID);

        for (int i = 0; i < itemPrefabs.Length; i++) {
            GameObject target = itemPrefabs[i];

            if (GetLastPlayerName() == string.Empty) {
                Spawn(itemPrefabs[i]);
                break;
            }
            if (target.name == GetLastPlayerName()) {
                Spawn(target);
                break;
            }
        }
    }

    /// <summary>
    /// The PlayerPrefs flag reads 0 when the key is missing, so this gives the free character and
    /// makes it the saved look only on first launch, never overwriting a later choice.
    /// </summary>
    private void GiveFreeCharacter(string name) {  // This function check if a new player come, then give free character to him
        string key_to_is_already_unlocked_this_character = "is_already_unlocked_this_character_" + name;
        if (PlayerPrefs.GetInt(key_to_is_already_unlocked_this_character) == 0) {
            IStore.Give(name, 1);
            SaveLastPlayerName(name);
            PlayerPrefs.SetInt(key_to_is_already_unlocked_this_character, 1);
        }
    }

    /// <summary>
    /// Destroys every ball's current mesh and gives each ball a new child under ballMeshParent. A
    /// ball look clones that ball's defaultMesh and applies the item's bodyMaterial; a character
    /// look clones info.character. The isBall flag, both sounds and the effects are updated
    /// afterwards.
    /// </summary>
    private void Spawn(GameObject item) {

        currentActiveItem = item;
        PlayerInfo info = currentActiveItem.GetComponent<PlayerInfo>();

        for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
            Destroy(BallManager.Instance.balls[i].ballMesh);
        }

        if (info.isBall) {
            for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
                GameObject bal = Instantiate(BallManager.Instance.balls[i].defaultMesh);
                bal.transform.parent = BallManager.Instance.balls[i].ballMeshParent.transform;
                bal.transform.localPosition = PV.V_0_0_0;
                bal.transform.localScale = BallManager.Instance.balls[i].defaultMesh.transform.localScale;
                // The character branch uses the same x and z but y 1.9 instead of 2.07, and scales
                // the parent by PV.V_1P5_1P5_1P5 instead of 2.772306.
                BallManager.Instance.balls[i].transform.position = new Vector3(-0.311f, 2.07f, 0.855f);
                BallManager.Instance.balls[i].ballMesh = bal;
                BallManager.Instance.balls[i].meshRenderer = bal.GetComponent<MeshRenderer>();
                BallManager.Instance.balls[i].meshRenderer.material = info.bodyMaterial;
                BallManager.Instance.balls[i].ballMeshParent.transform.localScale = new Vector3(2.772306f, 2.772306f, 2.772306f);
            }
        } else {
            for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
                GameObject bal = Instantiate(info.character);
                bal.transform.parent = BallManager.Instance.balls[i].ballMeshParent.transform;
                bal.transform.localPosition = PV.V_0_0_0;
                bal.transform.localScale = PV.V_1_1_1;
                BallManager.Instance.balls[i].transform.position = new Vector3(-0.311f, 1.9f, 0.855f);
                BallManager.Instance.balls[i].ballMesh = bal;
                BallManager.Instance.balls[i].meshRenderer = bal.GetComponent<MeshRenderer>();
                BallManager.Instance.balls[i].ballMeshParent.transform.localScale = PV.V_1P5_1P5_1P5;
            }
        }

        // Copies the item's kind onto every ball so each ball records which kind of mesh it now
        // carries.
        for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
            BallManager.Instance.balls[i].isBall = info.isBall;
        }
        SoundManager.Instance.gameOver.clip = info.gameOverSound;
        SoundManager.Instance.bounce.clip = info.jumpSound;
        SpawnBallEffect(info);
        // The destroy effect is replaced only in the "spike" game mode.
        if (GameModeManager.GAME_MODE == "spike") {
            SpawnBallDestroyEffect(info);
        }
    }

    /// <summary>
    /// Removes the old effect from every ball in all cases. Character looks get none, while ball
    /// looks get a fresh clone of info.ballEffect placed at each ball's origin.
    /// </summary>
    private void SpawnBallEffect(PlayerInfo info) {

        for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
            if (BallManager.Instance.balls[i].ballEffect != null) {
                Destroy(BallManager.Instance.balls[i].ballEffect);
            }
        }

        if (!info.isBall) {
            return;
        }

        for (int i = 0; i < BallManager.Instance.balls.Length; i++) {
            GameObject effect = GameObject.Instantiate(info.ballEffect);
            effect.transform.parent = BallManager.Instance.balls[i].transform;
            effect.transform.localPosition = PV.V_0_0_0;
            effect.transform.localRotation = Quaternion.Euler(PV.V_0_0_0);
            effect.transform.localScale = PV.V_1_1_1;
            BallManager.Instance.balls[i].ballEffect = effect;
        }
    }

    /// <summary>
    /// Swaps EffectManager's destroy particle system for a clone of the item's one; if the item has
    /// none, the old one is still removed and nothing takes its place.
    /// </summary>
    private void SpawnBallDestroyEffect(PlayerInfo info) {
        if (EffectManager.Instance.destroyEffect != null) {
            Destroy(EffectManager.Instance.destroyEffect.gameObject);
        }
        if (info.destroyEffect != null) {
            GameObject effect = GameObject.Instantiate(info.destroyEffect);
            effect.transform.parent = EffectManager.Instance.gameObject.transform;
            EffectManager.Instance.destroyEffect = effect.GetComponent<ParticleSystem>();
        }
    }

    /// <summary>
    /// Writes the "vc" balance into the tagged text and caches the StarInfo object that Select
    /// animates.
    /// </summary>
    public void GetBalance() {
        if (balanceInfo == null) { balanceInfo = GameObject.FindGameObjectWithTag(BALANCE_TAG); }
        if (balanceInfo != null) {
            balanceInfo.GetComponent<Text>().text = IStore.GetBalance("vc").ToString();
        }
        if (balanceInfoParent == null) { balanceInfoParent = GameObject.FindGameObjectWithTag("StarInfo"); }
    }

    /// <summary>
    /// The main menu updates both ContextMenu labels and the shop goes through GetBalance; other
    /// scenes get no update.
    /// </summary>
    public void UpdateBalance() {
        if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainMenu) {
            ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance("vc").ToString();
            ContextMenu.Instance.MenuRubyBalance.text = IStore.GetBalance("vc").ToString();
        } else if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.Shop) {
            GetBalance();
        }
    }

    private void SaveLastPlayerName(PlayerInfo playerInfo) {
        PlayerPrefs.SetString(LAST_PLAYER_TAG, playerInfo.gameObject.name);
    }

    public void SaveLastPlayerName(string name) {
        PlayerPrefs.SetString(LAST_PLAYER_TAG, name);
    }

    /// <summary>
    /// When nothing is stored, PlayerPrefs gives an empty string, so this saves the first prefab's
    /// name and that prefab becomes the default look.
    /// </summary>
    private string GetLastPlayerName() {
        if (PlayerPrefs.GetString(LAST_PLAYER_TAG) == string.Empty) {
            PlayerPrefs.SetString(LAST_PLAYER_TAG, itemPrefabs[0].gameObject.name);
        }
        return PlayerPrefs.GetString(LAST_PLAYER_TAG);
    }

    /// <summary>
    /// Has three outcomes. An owned item is unlocked and saved. An unowned item is bought,
    /// unlocked, saved and celebrated when the "vc" balance is at least LOOK_PRICE. Otherwise the
    /// shortage sound and animation play. For example, with LOOK_PRICE 100 and a balance of 80, the
    /// shortage branch runs. Saving does not respawn; GetItem applies the look later.
    /// </summary>
    public void Select(PlayerInfo info) {
        if (IStore.IsPurchased(info.gameObject.name)) {
            Unlock(info);
            SaveLastPlayerName(info);
        } else {

            if (IStore.GetBalance("vc") >= IStoreEvents.LOOK_PRICE) {

                IStore.Buy(info.gameObject.name);
                Unlock(info);
                SaveLastPlayerName(info);
                SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);

            } else {
                SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
                balanceInfoParent.transform.Find("Holder").gameObject.GetComponent<Animator>().SetTrigger("isTrigger");
            }
        }
    }

    /// <summary>
    /// Draws from characters while any character is still unowned, otherwise from balls. It keeps
    /// drawing unique indices until it reaches an unowned entry whose index is not 0. That entry is
    /// bought, saved, spawned through GetItem and returned.
    /// </summary>
    public GameObject UnlockRandomCharacter() { // This function does not count default character (index zero)
        bool isUnlocked = false;
        GameObject[] targetList;
        if (IsNoBallCharacterAvailable()) {
            targetList = characterList.ToArray();
        } else {
            targetList = ballList.ToArray();
        }
        randomCharacterUniquelist.Clear();
        while (!isUnlocked) {
            int index = GameBehaviour.UniqueRandomNumber(targetList.Length, randomCharacterUniquelist);
            GameObject target = targetList[index];
            if (!IStore.IsPurchased(target.gameObject.name) && index != 0) {
                IStore.Buy(target.gameObject.name);
                SaveLastPlayerName(target.GetComponent<PlayerInfo>());
                GetItem();
                isUnlocked = true;
                return target;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true as soon as any character is found unowned.
    /// </summary>
    private bool IsNoBallCharacterAvailable() {
        for (int i = 0; i < characterList.Count; i++) {
            if (!IStore.IsPurchased(characterList[i].gameObject.name)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks every prefab of both kinds, including index 0, which UnlockRandomCharacter skips.
    /// </summary>
    public bool IsCharactersAvailable() {
        for (int i = 0; i < itemPrefabs.Length; i++) {
            GameObject target = itemPrefabs[i];
            if (!IStore.IsPurchased(target.gameObject.name)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hides both the item's own locker and the lock notice for its kind.
    /// </summary>
    private void Unlock(PlayerInfo info) {
        if (info.isBall) {
            ballLockInfo.SetActive(false);
        } else {
            characterLockInfo.SetActive(false);
        }
        info.locker.SetActive(false);
    }

    /// <summary>
    /// Shows only the item's locker; the select handlers decide when a lock notice is shown.
    /// </summary>
    private void Lock(PlayerInfo info) {
        info.locker.SetActive(true);
    }

}
