/*
 * Runs a machine that cooks an item on a timer and releases it only after two swipes, using a
 * state object that each phase replaces with the next. Starting a game resets to TurnOffState and
 * advances to CookingState, whose coroutine waits CurrentCookSeconds. A ReadyState then waits for
 * a left swipe, and TurnState plays the turn. A second ReadyState waits for a down swipe, and the
 * cut fills every free target cell before cooking starts again. Upgrades set the cook time and the
 * visible fire slots from stored upgrade levels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static SoundManagerWwise;

public class DonerMachine : OneTapCell
{
    public Animator DonerAnimator;
    public Animator FireAnimator;

    /// <summary>
    /// SetFireSlots shows or hides each of these according to its UpgradeIndex.
    /// </summary>
    public FireSlot[] FireUpgradeSlots;

    private SoundEffectHolder soundManager;

    /// <summary>
    /// Used when no upgrade level is stored; SetInitialCookDuration replaces it from slot data once
    /// the machine is upgraded.
    /// </summary>
    private float CurrentCookSeconds = 12f;

    /// <summary>
    /// The only live phase: swipes are routed to it, and each phase's NextState overwrites it.
    /// </summary>
    private DonerState donerState;

    /// <summary>
    /// Base for the phases. A phase moves on only through NextState, which swaps the machine's
    /// state for GetNextState's result and runs that state's Start.
    /// </summary>
    abstract public class DonerState
    {
        public enum Swipe
        {
            DOWN,
            LEFT
        }

        protected DonerMachine donerMachine;
        protected DonerState nextState;

        public DonerState(DonerMachine donerMachine)
        {
            this.donerMachine = donerMachine;
        }

        virtual public void Start()
        {
        }

        abstract public DonerState GetNextState();

        public virtual void HandleGesture(Swipe swipe)
        {
        }

        /// <summary>
        /// The new state is stored before its Start runs, so swipes that arrive while that Start's
        /// coroutine plays reach the new state.
        /// </summary>
        public void NextState()
        {
            donerMachine.donerState = GetNextState();
            donerMachine.donerState.Start();
        }
    }

    /// <summary>
    /// Idle phase set by Reset. It has no Start work and ignores swipes, and TurnOn's NextState
    /// moves it to cooking.
    /// </summary>
    public class TurnOffState : DonerState
    {
        public TurnOffState(DonerMachine donerMachine) : base(donerMachine)
        {
        }

        public override DonerState GetNextState()
        {
            return new CookingState(donerMachine);
        }
    }

    public class CookingState : DonerState
    {
        public CookingState(DonerMachine donerMachine) : base(donerMachine)
        {
        }

        public override DonerState GetNextState()
        {
            return new ReadyState(donerMachine, false);
        }

        public override void Start()
        {
            // The callback runs only when the timer finishes; Reset stops the coroutine, so a cook
            // that is cut short never advances.
            donerMachine.StartCoroutine(donerMachine.Cook(() => NextState()));
        }
    }

    /// <summary>
    /// With isSlice false this is the phase right after cooking and it wants a left swipe; with
    /// isSlice true it follows the turn and wants a down swipe.
    /// </summary>
    public class ReadyState : DonerState
    {
        private bool isSlice; // else TurnState
        /// <summary>
        /// Never cleared, because the next phase is a new object with its own flag.
        /// </summary>
        private bool isCutting;

        public ReadyState(DonerMachine donerMachine,
            bool isSlice) : base(donerMachine)
        {
            this.isSlice = isSlice;
        }

        public override DonerState GetNextState()
        {
            if (isSlice)
                return new CookingState(donerMachine);
            return new TurnState(donerMachine);
        }

        public override void HandleGesture(Swipe swipe)
        {
            // A cut waits for its animation before advancing, while a turn advances at once and
            // TurnState plays the animation in its own Start. A swipe during the cut is ignored.
            if (swipe == Swipe.DOWN && isSlice && !isCutting)
            {
                isCutting = true;
                donerMachine.StartCoroutine(donerMachine.Cut(() => NextState()));
            }
            else if (swipe == Swipe.LEFT && !isSlice)
                NextState();
        }
    }

    /// <summary>
    /// Plays the turn in Start, then hands over to a ReadyState that expects the cut.
    /// </summary>
    public class TurnState : DonerState
    {
        public TurnState(DonerMachine donerMachine) : base(donerMachine)
        {
        }

        public override DonerState GetNextState()
        {
            return new ReadyState(donerMachine, true);
        }

        public override void Start()
        {
            donerMachine.StartCoroutine(donerMachine.Turn(() => NextState()));
        }
    }

    /// <summary>
    /// Upgrade data is read once here; Upgrade repeats the same two calls later.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        //set base equipment
        SetInitialCookDuration();

        //Setting fire slots
        SetFireSlots();

        soundManager = GetComponentInChildren<SoundEffectHolder>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Game start, pause and reset drive the machine; unsubscribing in OnDisable keeps a
        // disabled machine from reacting to them.
        GamePlayController.OnGameStart += TurnOn;
        GamePlayController.OnGamePause += Pause;
        GamePlayController.OnResetGameMechanics += Reset;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GamePlayController.OnGameStart -= TurnOn;
        GamePlayController.OnGamePause -= Pause;
        GamePlayController.OnResetGameMechanics -= Reset;
    }

    /// <summary>
    /// Tapping the machine creates nothing; items come only from a finished cut.
    /// </summary>
    protected override void OnTap()
    { }

    /// <summary>
    /// Reset runs first, so coroutines and state from an earlier run are cleared before advancing
    /// from TurnOffState into CookingState.
    /// </summary>
    private void TurnOn()
    {
        Reset();

        DonerAnimator.SetTrigger("Start");
        donerState.NextState();
    }

    /// <summary>
    /// Only silences sounds; the current state and any running coroutine are left as they are.
    /// </summary>
    private void Pause()
    {
        soundManager.StopSounds();
    }

    private void Reset()
    {
        soundManager.StopSounds();

        // Stops Cook, Cut or Turn, so their callbacks cannot call NextState after the state has
        // been replaced below.
        StopAllCoroutines();

        FireAnimator.SetBool("isFireOn", false);
        FireAnimator.Play("fire_off");

        DonerAnimator.Play("turnedoff");

        donerState = new TurnOffState(this);
        donerState.Start();
    }

    /// <summary>
    /// Plays the cooking sound and the fire for CurrentCookSeconds, then the done sound, advances
    /// the doner animator and reports to the tutorial before calling back.
    /// </summary>
    private IEnumerator Cook(System.Action onCooked)
    {
        yield return new WaitForEndOfFrame();
        soundManager.PlaySound(soundManager.itemPreparationEffect);

        FireAnimator.SetBool("isFireOn", true);
        // The wait length is read when this line runs, so an Upgrade during cooking changes only
        // later cooks.
        yield return new WaitForSeconds(CurrentCookSeconds);

        soundManager.StopSound(soundManager.itemPreparationEffect);
        soundManager.PlaySound(soundManager.itemPrepared);

        FireAnimator.SetBool("isFireOn", false);
        DonerAnimator.SetTrigger("Next");

        GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.ItemUnlocked, RootTransform.gameObject);

        onCooked();
    }

    #region swiping

    /// <summary>
    /// Acts only in the ReadyState that expects a cut; every other phase ignores it.
    /// </summary>
    public void OnSwipeCut()
    {
        donerState.HandleGesture(DonerState.Swipe.DOWN);
    }

    public IEnumerator Cut(System.Action onComplete)
    {
        DonerAnimator.SetTrigger("Cut");
        // The loop below exits as soon as the current state is not named cut, so it depends on the
        // animator having entered that state by the end of this frame.
        yield return new WaitForEndOfFrame();

        soundManager.PlayCustomSound("cut");

        // Polls once per frame until layer 0 leaves the state whose short name is cut.
        while (DonerAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash
            .Equals(Animator.StringToHash("cut")))
            yield return new WaitForEndOfFrame();

        // Clearing the trigger keeps a leftover Cut from replaying the animation later.
        DonerAnimator.ResetTrigger("Cut");

        yield return new WaitForEndOfFrame();

        // Passing true fills every free target cell at once, where a tap would fill only one.
        CreateTheItemInSuitableCell(true);
        GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.Swiped, RootTransform.gameObject);

        onComplete();
    }

    /// <summary>
    /// Acts only in the ReadyState that expects a turn.
    /// </summary>
    public void OnSwipeTurn()
    {
        donerState.HandleGesture(DonerState.Swipe.LEFT);
    }

    /// <summary>
    /// Uses the same animation wait as Cut but creates nothing; the turn only leads to the cut
    /// phase.
    /// </summary>
    private IEnumerator Turn(System.Action onTurned)
    {
        DonerAnimator.SetTrigger("Turn");
        yield return new WaitForEndOfFrame();

        soundManager.PlayCustomSound("turn");

        while (DonerAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash
            .Equals(Animator.StringToHash("turn")))
            yield return new WaitForEndOfFrame();

        DonerAnimator.ResetTrigger("Turn");

        GamePlayController.Instance.TutorialManager.UpdateState(TutorialEvent.Swiped, RootTransform.gameObject);

        onTurned();
    }

    /// <summary>
    /// Any swipe routed here counts as a down swipe, so it can only trigger a cut.
    /// </summary>
    public void OnSwipe(TouchPhase touch)
    {
        donerState.HandleGesture(DonerState.Swipe.DOWN);
    }

    #endregion

    /// <summary>
    /// For this machine's food and slot type, swipes are enabled while the tutorial runs and the
    /// machine is listed as a tutorial object. For any other food or slot, swipes are disabled
    /// while it runs and enabled again when it ends.
    /// </summary>
    public override void StartOrEndTutorial(FoodTypeData foodType, SlotType slotType, bool condition)
    {
        if (foodType == foodTypeID && slotType == this.slotType)
        {
            GetComponentInChildren<SwipeListener>().enabled = condition;
            if (condition)
            {
                GamePlayController.Instance.TutorialManager
                    .tutorializedObjects.Add(RootTransform.gameObject);
            }
        }
        else
            GetComponentInChildren<SwipeListener>().enabled = !condition;
    }

    public override void Upgrade()
    {
        base.Upgrade();
        SetInitialCookDuration();
        SetFireSlots();
    }

    /// <summary>
    /// A missing key leaves upgradeLevel at 0 and the time unchanged. Level n reads SecondDetail[n
    /// - 1], so level 1 uses the first entry and level 3 the third. If no SlotInfo matches, the
    /// time also stays as it was.
    /// </summary>
    private void SetInitialCookDuration()
    {
        int upgradeLevel = 0;
        GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues
            .TryGetValue(slotType.ToString(), out upgradeLevel);

        if (upgradeLevel > 0)
        {
            if (GamePlayController.Instance.DataManager.SlotInfoList != null)
            {
                foreach (SlotInfo slotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
                {
                    if (slotInfo.SlotType == slotType)
                    {
                        CurrentCookSeconds = slotInfo.SecondDetail[upgradeLevel - 1];
                        break;
                    }
                }
            }
            else
                Debug.LogError(" There is a problem with ItemInfoList Data");
        }
    }

    /// <summary>
    /// A slot shows once the level reaches its UpgradeIndex: at level 2, slots with index 1 and 2
    /// show and a slot with index 3 hides. At level 0 nothing changes.
    /// </summary>
    private void SetFireSlots()
    {
        int upgradeLevel = 0;
        GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues
            .TryGetValue(slotType.ToString(), out upgradeLevel);

        if (upgradeLevel > 0)
        {
            foreach (FireSlot slot in FireUpgradeSlots)
            {
                slot.Slot.SetActive(upgradeLevel >= slot.UpgradeIndex);
            }
        }
    }
}
