/*
 * Runs a chest-opening reward roll. One of several Init methods fills a row of prize slots under
 * randomGridNode and picks the winning slot. Update then scrolls the row leftward, moving slots
 * that leave the left edge back to the right, and slows down until the winner stops at the centre.
 * Each single-roll Init method ends in StartRound, whose _QuickOpen coroutine waits for Start to
 * measure the row, places the winner at the right edge and hands Update the slowing phase. On
 * landing, ShowReward fills the text and GetReward credits the prize to VSWorldData and invokes
 * the stored callback. InitShopChest_10 is a separate ten-cell path that credits cells one by one
 * in a coroutine and saves once at the end.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Expects each child of randomGridNode and of panelAgain_10 to carry a VSChestItem. The fill and
/// reward code reads it with GetComponent and uses the result without a null check.
/// </summary>
public class VSChestPanel : MonoBehaviour
{
    /// <summary>
    /// Row of prize slots that scrolls. Its child order fixes the edges Start measures: the first
    /// child gives the left edge, the last gives the right edge and child childCount/2 gives the
    /// centre. _rewardItemIdx indexes into these children.
    /// </summary>
    public Transform randomGridNode;
    /// <summary>
    /// Holds the cells of the ten-prize shop view; the code addresses its first ten children by
    /// index.
    /// </summary>
    public Transform panelAgain_10;
    public GameObject panelChestRandom;
    public GameObject panelChestAgain_10;
    public Button buttonOpen;
    public Button buttonOK;
    public Image imageChest;
    public GameObject arrow1;
    public GameObject arrow2;
    public Text desc;
    public Toggle toggleSkipAnim;
    /// <summary>
    /// Callback type invoked once a prize has been credited; each Init method stores one in
    /// onGetReward.
    /// </summary>
    public delegate void OnGetReward();
    /// <summary>
    /// Slot spacing. It sets how far the wrap edge sits left of the first slot and the width of the
    /// centre window that enlarges a slot, and the timing in Update and _QuickOpen adds it as extra
    /// approach distance.
    /// </summary>
    private float _space = 190f;
    /// <summary>
    /// _timer counts down in unscaled seconds and _time holds its starting length. Their ratio
    /// drives the speed interpolation while slowing.
    /// </summary>
    private float _timer = 2f;
    private float _time = 2f;
    /// <summary>
    /// _delayTimer counts down the optional speed-up ramp; while it is above zero, Update runs the
    /// ramp instead of the two roll phases.
    /// </summary>
    private float _delayTimer;
    private float _delayTime = 1.5f;
    /// <summary>
    /// Measured once in Start. A slot moving left past _end is shifted right by _start - _end, and
    /// a slot crossing _middle plays the roll sound and decides where the winner stops.
    /// </summary>
    private float _end;
    private float _start;
    private float _middle;
    /// <summary>
    /// Child index of the winning slot in randomGridNode. Set by each single-roll Init method
    /// before StartRound, and read by Update, _QuickOpen, ShowReward and GetReward.
    /// </summary>
    private int _rewardItemIdx;
    /// <summary>
    /// Gates the scrolling in Update; cleared in the frame the winner lands.
    /// </summary>
    private bool _startRound;
    /// <summary>
    /// Roll phase. 0 runs at constant speed until the winner wraps after the timer expires; 1 slows
    /// toward 300 and lands the winner.
    /// </summary>
    private int _state;
    /// <summary>
    /// _speed is the speed at which slowing starts, or the ramp target during the delay; _curSpeed
    /// is the speed applied in the current frame.
    /// </summary>
    private float _speed;
    private float _curSpeed;
    private const int itemCount = 9;
    /// <summary>
    /// Mission ids that, outside hard mode, get a fixed prize through InitMissionSpecial instead of
    /// a weighted draw.
    /// </summary>
    private int[] _specialMission = new int[] {
        1,
        2,
        3,
        4,
        5,
        6,
        7,
        8,
        9,
        10,
        15,
        20
    };
    /// <summary>
    /// Numbers per prize kind for InitBlueprintChest, indexed by the kind shuffled into a slot.
    /// They add up to 100, so kind 8 carries 1 of every 100.
    /// </summary>
    private static float[] _blueprintChestProb = new float[] {
        4f,
        10f,
        20f,
        5f,
        10f,
        20f,
        20f,
        10f,
        1f
    };
    /// <summary>
    /// Numbers per prize kind for InitPartChest; they sum to 30.75, the same total as the normal
    /// mission table.
    /// </summary>
    private static float[] _partChestProb = new float[] {
        2f,
        3f,
        6f,
        2f,
        3f,
        5f,
        3f,
        6f,
        0.75f
    };
    private Color _orignTextColor;
    /// <summary>
    /// Replaced by each Init call. Invoked after the single prize is credited, or after all ten
    /// cells in the shop path.
    /// </summary>
    private OnGetReward onGetReward;
    /// <summary>
    /// Set at the end of Start so _QuickOpen does not place slots before _start, _end and _middle
    /// exist.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Measures the row once. For nine children laid out 190 apart from x = 0: _end = -190, _start
    /// = 1520 and _middle = 760 (child 4). The wrap shift _start - _end is then 1710, exactly nine
    /// spacings, so a wrapped slot lands one spacing right of the slot that was last.
    /// </summary>
    public void Start()
    {
        int middleIndex = randomGridNode.childCount / 2;
		for (int i = 0; i < randomGridNode.childCount; i++) {
			Transform child = randomGridNode.GetChild (i);
			if (i == 0) {
				this._end = child.localPosition.x - this._space;
			} else if (i == randomGridNode.childCount - 1) {
				this._start = child.localPosition.x;
			} else if (i == middleIndex) {
				this._middle = child.localPosition.x;
			}
		}
        this._init = true;
        VSOption.skipChestAnim.Set(true);
    }
    private void OnValueChanged(bool v)
    {
    }
    /// <summary>
    /// Fixed-prize layout for the ids in _specialMission. Shuffled kinds fill the slots, and the
    /// winner is whichever slot receives kind 8, which holds the mission's own prize; no weighted
    /// draw is made here.
    /// </summary>
    public void InitMissionSpecial(OnGetReward onGetReward, int missionId)
    {
        this.onGetReward = onGetReward;
        // prizeKinds[i] selects the prize kind for child i, so this array decides which position
        // holds the mission prize.
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
		for (int i = 0; i < this.randomGridNode.childCount; i++) {
			Transform child = this.randomGridNode.GetChild (i);
			switch (prizeKinds [i]) {
			case 0:
				child.GetComponent<VSChestItem> ().SetRandomBlueprint (PropType.Part1);
				break;
		case 1:
			child.GetComponent<VSChestItem> ().SetRandomBlueprint (PropType.Plate);
				break;
			case 2:
				child.GetComponent<VSChestItem> ().SetMoney (3, false);
				break;
			case 3:
				child.GetComponent<VSChestItem> ().SetMoney (2, false);
				break;
			case 4:
				child.GetComponent<VSChestItem> ().SetRandomBlueprint (PropType.Plate);
				break;
			case 5:
				child.GetComponent<VSChestItem> ().SetMoney (2, false);
				break;
			case 6:
				child.GetComponent<VSChestItem> ().SetRandomBlueprint (PropType.Part);
				break;
		case 7:
			child.GetComponent<VSChestItem> ().SetRandomBlueprint (PropType.Plate);
				break;
			case 8:
				// Records the winner by position; the other eight kinds are filler around this
				// slot.
				this._rewardItemIdx = i;
				if (missionId == 1) {
					// With one name in the list the pick is fixed. The chosen name is also stored
					// in VSSetting.tutorialRewardM1.
					string[] missions = new string[] { "Human_Frigate" };
					string mission = missions [UnityEngine.Random.Range (0, missions.Length)];
					VSSetting.tutorialRewardM1 = mission;
					child.GetComponent<VSChestItem> ().SetSpecialBlueprint (mission);
				} else if (missionId == 2) {
					child.GetComponent<VSChestItem> ().SetRandomPart (PartFragmentType.WeaponHeavy, 2);
				} else if (missionId == 3) {
					child.GetComponent<VSChestItem> ().SetRandomPart (PartFragmentType.ModuleNormal, 3);
				} else if (missionId == 4) {
					// Random.Range with int arguments excludes the upper bound, so index 0, 1 or 2
					// is drawn.
					string[] units = new string[] { "Human_Assassin", "Human_Bomber", "Human_Guard" };
					string unit = units [UnityEngine.Random.Range (0, units.Length)];
					child.GetComponent<VSChestItem> ().SetSpecialBlueprint (unit);
				} else if (missionId == 5) {
					child.GetComponent<VSChestItem> ().SetRandomPart (3);
				} else if (missionId == 6) {
					child.GetComponent<VSChestItem> ().SetRandomPart (PartFragmentType.WeaponLight, 2);
				} else if (missionId == 7) {
					child.GetComponent<VSChestItem> ().SetSpecialUnlock ("Human_Ranger");
				} else if (missionId == 8) {
					child.GetComponent<VSChestItem> ().SetRandomPart (2);
				} else if (missionId == 9) {
					child.GetComponent<VSChestItem> ().SetSpecialBlueprint ("Human_TurretNormal");
				} else if (missionId == 10) {
					child.GetComponent<VSChestItem> ().SetCustomUnit ("Human_Mini1");
				} else if (missionId == 15) {
					child.GetComponent<VSChestItem> ().SetRandomPart (3);
				} else if (missionId == 20) {
					child.GetComponent<VSChestItem> ().SetRandomPart (3);
				} else {
					child.GetComponent<VSChestItem> ().SetRandomPart (1);
				}
			break;
			}
		}
        this.StartRound();
    }
    /// <summary>
    /// Sends non-hard special missions to InitMissionSpecial. Otherwise it fills slots from a
    /// shuffled kind list and draws the winner from numbers attached per slot, with a separate
    /// table for multiples of five.
    /// </summary>
    public void InitMission(OnGetReward onGetReward, int missionId)
    {
        if (!VSSetting.isHard)
        {
            // Outside hard mode, ids 1 to 10, 15 and 20 return early here, so only 25, 30 and
            // later reach the fifth-mission table. In hard mode, 5, 10, 15 and 20 reach it too.
            int specialIndex = System.Array.FindIndex<int>(this._specialMission, (int i) => missionId == i);
            if (specialIndex != -1)
            {
                this.InitMissionSpecial(onGetReward, missionId);
                return;
            }
        }
        bool isFifthMission = false;
        // The missionId > 0 test keeps 0 and negative multiples of five out of the fifth-mission
        // table.
        if (missionId > 0 && missionId % 5 == 0)
        {
            isFifthMission = true;
        }
        this.onGetReward = onGetReward;
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
        // Each slot is added with its child index and the number for its kind; Get later returns
        // one of those indices as the winner.
        CibaWeightEvent<int> cibaWeightEvent = new CibaWeightEvent<int>();
        if (!isFifthMission)
        {
            // Normal table: the numbers sum to 30.75. Read as weights, kind 8 (0.75) wins about
            // 2.4% of draws, and kinds 2 and 7 (6 each) about 19.5% each.
            for (int i = 0; i < this.randomGridNode.childCount; i++)
            {
                Transform child = this.randomGridNode.GetChild(i);
				int slotIndex;
				slotIndex = i;
                switch (prizeKinds[i])
                {
				case 0:
					child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
					cibaWeightEvent.AddEvent(slotIndex, 2f);
					break;
				case 1:
					child.GetComponent<VSChestItem>().SetRandomPart();
					cibaWeightEvent.AddEvent(slotIndex, 3f);
					break;
				case 2:
					child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
					cibaWeightEvent.AddEvent(slotIndex, 6f);
					break;
				case 3:
					child.GetComponent<VSChestItem>().SetMoney(3, false);
					cibaWeightEvent.AddEvent(slotIndex, 2f);
					break;
				case 4:
					child.GetComponent<VSChestItem>().SetMoney(2, false);
					cibaWeightEvent.AddEvent(slotIndex, 3f);
					break;
				case 5:
					child.GetComponent<VSChestItem>().SetRandomPart();
					cibaWeightEvent.AddEvent(slotIndex, 5f);
					break;
				case 6:
					// Kinds 6 and 7 flip a coin for their content, but the slot's number is added
					// either way. The flip changes what the slot holds, not how often it wins.
					if (UnityEngine.Random.Range(0, 2) == 0) {
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
					} else {
						child.GetComponent<VSChestItem>().SetMoney(2, true);
					}
					cibaWeightEvent.AddEvent(slotIndex, 3f);
					break;
				case 7:
					if (UnityEngine.Random.Range(0, 2) == 0) {
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
					} else {
						child.GetComponent<VSChestItem>().SetMoney(1, false);
					}
					cibaWeightEvent.AddEvent(slotIndex, 6f);
					break;
				case 8:
					child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
					cibaWeightEvent.AddEvent(slotIndex, 0.75f);
					break;
                }
            }
        }
        else
        {
            // Fifth-mission table: the numbers sum to 25.75, and kind 8, a unit unlock, holds 1.25
            // of it, about 4.9% as a weight.
            for (int i = 0; i < this.randomGridNode.childCount; i++)
            {
                Transform child = this.randomGridNode.GetChild(i);
                int slotIndex;
                slotIndex = i;
                switch (prizeKinds[i])
                {
					case 0:
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
						cibaWeightEvent.AddEvent(slotIndex, 2.25f);
						break;
					case 1:
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
						cibaWeightEvent.AddEvent(slotIndex, 3f);
						break;
					case 2:
						child.GetComponent<VSChestItem>().SetRandomPart();
						cibaWeightEvent.AddEvent(slotIndex, 3f);
						break;
					case 3:
						child.GetComponent<VSChestItem>().SetMoney(3, false);
						cibaWeightEvent.AddEvent(slotIndex, 3f);
						break;
					case 4:
						child.GetComponent<VSChestItem>().SetMoney(2, false);
						cibaWeightEvent.AddEvent(slotIndex, 4f);
						break;
					case 5:
						child.GetComponent<VSChestItem>().SetRandomPart();
						cibaWeightEvent.AddEvent(slotIndex, 4f);
						break;
					case 6:
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
						cibaWeightEvent.AddEvent(slotIndex, 2.25f);
						break;
					case 7:
						child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
						cibaWeightEvent.AddEvent(slotIndex, 3f);
						break;
					case 8:
						child.GetComponent<VSChestItem>().SetRandomUnlock(false, GenericType.Unit);
						cibaWeightEvent.AddEvent(slotIndex, 1.25F);
						break;
                }
            }
        }
        // The winner is a child index, not a kind; the shuffle already decided which kind sits at
        // that index.
        this._rewardItemIdx = cibaWeightEvent.Get();
        this.StartRound();
    }
    /// <summary>
    /// Every slot holds money of size 1, 2 or 3. The numbers sum to 35.25: 26 on size 1, 8 on size
    /// 2 and 1.25 on size 3, so as weights a size-3 win is about 3.5%.
    /// </summary>
    public void InitPirate(OnGetReward onGetReward, bool isHard)
    {
        this.onGetReward = onGetReward;
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
        CibaWeightEvent<int> cibaWeightEvent = new CibaWeightEvent<int>();
        for (int i = 0; i < this.randomGridNode.childCount; i++)
        {
            Transform child = this.randomGridNode.GetChild(i);
            switch (prizeKinds[i])
            {
			case 0:
				child.GetComponent<VSChestItem>().SetMoney(3, false);
				cibaWeightEvent.AddEvent(i, 0.5f);
				break;
			case 1:
				child.GetComponent<VSChestItem>().SetMoney(2, false);
				cibaWeightEvent.AddEvent(i, 2f);
				break;
			case 2:
				child.GetComponent<VSChestItem>().SetMoney(1, false);
				cibaWeightEvent.AddEvent(i, 6f);
				break;
			case 3:
				child.GetComponent<VSChestItem>().SetMoney(3, false);
				cibaWeightEvent.AddEvent(i, 0.75f);
				break;
			case 4:
				child.GetComponent<VSChestItem>().SetMoney(2, false);
				cibaWeightEvent.AddEvent(i, 3f);
				break;
			case 5:
				child.GetComponent<VSChestItem>().SetMoney(1, false);
				cibaWeightEvent.AddEvent(i, 7f);
				break;
			case 6:
				child.GetComponent<VSChestItem>().SetMoney(2, false);
				cibaWeightEvent.AddEvent(i, 3f);
				break;
			case 7:
				child.GetComponent<VSChestItem>().SetMoney(1, false);
				cibaWeightEvent.AddEvent(i, 6f);
				break;
			case 8:
				child.GetComponent<VSChestItem>().SetMoney(1, false);
				cibaWeightEvent.AddEvent(i, 7f);
				break;
            }
        }
        this._rewardItemIdx = cibaWeightEvent.Get();
        this.StartRound();
    }
    public void InitEndless(OnGetReward onGetReward)
    {
        this.onGetReward = onGetReward;
        // Base blueprint count grows by 2 per endless level: level 1 gives 14, level 3 gives 18.
        int baseBlueprintCount = 14 + 2 * (VSWorldData.endless.levelId - 1);
        // Randomised around the base with a second argument of 1, then rounded up, so a draw of
        // 17.2 becomes 18.
        baseBlueprintCount = Mathf.CeilToInt(CibaRandom.GaussianDistribution((float)baseBlueprintCount, 1f));
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
        CibaWeightEvent<int> cibaWeightEvent = new CibaWeightEvent<int>();
        // The endless numbers sum to 21, so the 1.5x blueprint pack of kind 0, weighted 1, wins
        // about 4.8% of draws.
        for (int i = 0; i < this.randomGridNode.childCount; i++)
        {
            VSChestItem chestItem = this.randomGridNode.GetChild(i).GetComponent<VSChestItem>();
            switch (prizeKinds[i])
            {
            case 0:
                // The int casts truncate. With a base of 18, ×1.5 gives 27, ×0.8 gives 14 (from
                // 14.4) and ×0.667 gives 12 (from 12.006).
                chestItem.SetRandomBlueprintByCount((int)((float)baseBlueprintCount * 1.5f));
                cibaWeightEvent.AddEvent(i, 1f);
                break;
            case 1:
            case 2:
                chestItem.SetRandomPart();
                cibaWeightEvent.AddEvent(i, 2f);
                break;
            case 3:
            case 4:
                chestItem.SetRandomBlueprintByCount((int)((float)baseBlueprintCount * 0.8f));
                cibaWeightEvent.AddEvent(i, 2.5f);
                break;
            case 5:
                chestItem.SetRandomBlueprintByCount((int)((float)baseBlueprintCount * 0.667f));
                cibaWeightEvent.AddEvent(i, 3f);
                break;
            case 6:
            case 7:
                // Fuel replaces the blueprint only when fuel is at most half of maxFuel (integer
                // halving: a max of 101 gives 50) and Random.Range(0, 100) lands in 0–29, a 30%
                // chance. Kinds 6, 7 and 8 each roll on their own.
                if (VSWorldData.info.fuel <= VSWorldData.info.maxFuel / 2L && UnityEngine.Random.Range(0, 100) < 30f)
                {
                    chestItem.SetFuel(1);
                }
                else
                {
                    chestItem.SetRandomBlueprintByCount((int)((float)baseBlueprintCount * 0.667f));
                }
                cibaWeightEvent.AddEvent(i, 3f);
                break;
            case 8:
                if (VSWorldData.info.fuel <= VSWorldData.info.maxFuel / 2L && UnityEngine.Random.Range(0, 100) < 30f)
                {
                    chestItem.SetFuel(2);
                }
                else
                {
                    chestItem.SetRandomBlueprintByCount(baseBlueprintCount);
                }
                cibaWeightEvent.AddEvent(i, 2f);
                break;
            }
        }
        this._rewardItemIdx = cibaWeightEvent.Get();
        this.StartRound();
    }
    /// <summary>
    /// Blueprint chest: the slot holding kind k takes _blueprintChestProb[k], so the unit unlock of
    /// kind 8 has 1 of the 100 total.
    /// </summary>
    public void InitBlueprintChest(OnGetReward onGetReward)
    {
        this.onGetReward = onGetReward;
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
        CibaWeightEvent<int> cibaWeightEvent = new CibaWeightEvent<int>();
        for (int i = 0; i < this.randomGridNode.childCount; i++)
        {
            Transform child = this.randomGridNode.GetChild(i);
            switch (prizeKinds[i])
            {
            case 0:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[0]);
                break;
            case 1:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[1]);
                break;
            case 2:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[2]);
                break;
            case 3:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[3]);
                break;
            case 4:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[4]);
                break;
            case 5:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[5]);
                break;
            case 6:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[6]);
                break;
            case 7:
                child.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[7]);
                break;
            case 8:
                child.GetComponent<VSChestItem>().SetRandomUnlock(false, GenericType.Unit);
                cibaWeightEvent.AddEvent(i, VSChestPanel._blueprintChestProb[8]);
                break;
            }
        }
        this._rewardItemIdx = cibaWeightEvent.Get();
        this.StartRound();
    }
    /// <summary>
    /// Each case sets a random part, so _partChestProb only biases which position wins, not which
    /// prize kind.
    /// </summary>
    public void InitPartChest(OnGetReward onGetReward)
    {
        this.onGetReward = onGetReward;
        int[] prizeKinds = CibaRandom.CreateDisorderNumberArray(9);
        CibaWeightEvent<int> cibaWeightEvent = new CibaWeightEvent<int>();
        for (int i = 0; i < this.randomGridNode.childCount; i++)
        {
            Transform child = this.randomGridNode.GetChild(i);
            switch (prizeKinds[i])
            {
            case 0:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[0]);
                break;
            case 1:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[1]);
                break;
            case 2:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[2]);
                break;
            case 3:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[3]);
                break;
            case 4:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[4]);
                break;
            case 5:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[5]);
                break;
            case 6:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[6]);
                break;
            case 7:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[7]);
                break;
            case 8:
                child.GetComponent<VSChestItem>().SetRandomPart();
                cibaWeightEvent.AddEvent(i, VSChestPanel._partChestProb[8]);
                break;
            }
        }
        this._rewardItemIdx = cibaWeightEvent.Get();
        this.StartRound();
    }
    /// <summary>
    /// Switches to the ten-cell view. It hides the roll panel, arrows, buttons and chest image,
    /// clears the text, and hides the first ten cells so the coroutine can reveal them one at a
    /// time.
    /// </summary>
    public void InitShopChest_10(OnGetReward onGetReward, bool isPart, bool isProtect)
    {
        this.onGetReward = onGetReward;
        this.panelChestRandom.gameObject.SetActive(false);
        this.panelChestAgain_10.gameObject.SetActive(true);
        this.arrow1.gameObject.SetActive(false);
        this.arrow2.gameObject.SetActive(false);
        this.panelChestRandom.gameObject.SetActive(false);
        this.panelChestAgain_10.gameObject.SetActive(true);
        this.buttonOK.gameObject.SetActive(false);
        this.buttonOpen.gameObject.SetActive(false);
        this.imageChest.gameObject.SetActive(false);
        this.desc.text = string.Empty;
        for (int i = 0; i < 10; i++)
        {
            this.panelAgain_10.GetChild(i).gameObject.SetActive(false);
        }
        // StartCoroutine needs this game object to be active; the coroutine fills, credits and
        // finally saves all ten cells.
        base.StartCoroutine(this._StartShopOpen10(isPart, isProtect));
    }
    /// <summary>
    /// Reveals ten cells at 0.25 s intervals, filling and crediting each one as it appears. It then
    /// saves, invokes the callback and shows the OK button.
    /// </summary>
    private IEnumerator _StartShopOpen10(bool isPart, bool isProtect)
    {
        // Picks one of cells 0–9 (int Range excludes 10) to hold the guaranteed part when
        // isProtect is set.
        int protectNumber = UnityEngine.Random.Range(0, 10);
        for (int i = 0; i < 10; i++)
        {
            if (isPart)
            {
                Transform partCell = this.panelAgain_10.GetChild(i);
                partCell.gameObject.SetActive(true);
                if (isProtect && i == protectNumber)
                {
                    partCell.GetComponent<VSChestItem>().SetRandomPart(3);
                }
                else
                {
                    // Choose over {100, 1 or 0}. Without protection the design-part case has zero
                    // weight; with it, read as weights, a design part is 1 in 101.
                    switch (CibaRandom.Choose(new float[]
                    {
                        100f,
                        (float)(isProtect ? 1 : 0)
                    }))
                    {
                    case 0:
                        partCell.GetComponent<VSChestItem>().SetRandomPart();
                        break;
                    case 1:
                        partCell.GetComponent<VSChestItem>().SetDesignPart();
                        break;
                    }
                }
            }
            else
            {
                Transform blueprintCell = this.panelAgain_10.GetChild(i);
                blueprintCell.gameObject.SetActive(true);
                // The tenth cell is the bonus cell. With protection it gets a blueprint named from
                // the list below, otherwise a plate blueprint.
                if (i == 9)
                {
                    string[] bonusBlueprints = new string[]
                    {
                        "Human_Bomber_Elite",
                        "Human_Flash_Elite",
                        "Human_Carry_Elite",
                        "Human_Tank_Elite",
                        "Human_Boss1",
                        "Human_Boss2",
                        "Human_Boss3",
                        "Human_Boss4",
                        "Human_Boss5"
                    };
                    // Int Range excludes the upper bound, so any of the nine names can be drawn.
                    string bonusBlueprint = bonusBlueprints[UnityEngine.Random.Range(0, bonusBlueprints.Length)];
                    if (isProtect)
                    {
                        blueprintCell.GetComponent<VSChestItem>().SetSpecialBlueprint(bonusBlueprint);
                    }
                    else
                    {
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                    }
                }
                else
                {
                    // These numbers match _blueprintChestProb but are a separate literal, so
                    // editing that field does not change this shop draw.
                    switch (CibaRandom.Choose(new float[]
                    {
                        4f,
                        10f,
                        20f,
                        5f,
                        10f,
                        20f,
                        20f,
                        10f,
                        1f
                    }))
                    {
                    case 0:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
                        break;
                    case 1:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
                        break;
                    case 2:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                        break;
                    case 3:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part1);
                        break;
                    case 4:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Part);
                        break;
                    case 5:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                        break;
                    case 6:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                        break;
                    case 7:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomBlueprint(PropType.Plate);
                        break;
                    case 8:
                        blueprintCell.GetComponent<VSChestItem>().SetRandomUnlock(false, GenericType.Unit);
                        break;
                    }
                }
            }
            // Credits each cell as soon as it is filled. GetReward_10 does not save, so saving
            // waits for the block after the loop.
            this.GetReward_10(i);
            VSAudioPlayer.PlayOneShot(VSAudio.UIChestOpen, 0.75f);
            // A realtime wait, so the reveal pace (2.5 s for ten cells) ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(0.25f);
        }
        // Saves once for the whole batch: the part warehouse only for part chests, research only
        // for blueprint chests, and info and account in both cases.
        if (isPart)
        {
            VSWorldData.partWarehouse.Save();
        }
        VSWorldData.info.Save();
        VSWorldData.account.Save();
        if (!isPart)
        {
            VSWorldData.reserach.Save();
        }
        // The callback runs after the saves, so it sees the stored totals.
        if (this.onGetReward != null)
        {
            this.onGetReward();
        }
        this.buttonOK.gameObject.SetActive(true);
        this.desc.text = string.Empty;
        this.arrow1.gameObject.SetActive(false);
        this.arrow2.gameObject.SetActive(false);
        yield break;
    }
    /// <summary>
    /// Wires the skip-animation toggle to OnValueChanged and hides it; StartRound and _QuickOpen
    /// keep it hidden.
    /// </summary>
    private void Awake()
    {
        this.toggleSkipAnim.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.OnValueChanged));
        this.toggleSkipAnim.gameObject.SetActive(false);
    }
    /// <summary>
    /// Moves the roll each frame in unscaled time, in one of three modes: the optional ramp, phase
    /// 0 at constant speed, or phase 1 slowing and landing. It then rescales and highlights slots
    /// near the centre while the roll panel is visible.
    /// </summary>
    private void Update()
    {
        // Drops frames longer than half a second, including the scaling pass. At 1700 units per
        // second such a frame would move each slot over 850 units, which can skip the centre
        // checks.
        if (Time.unscaledDeltaTime > 0.5f)
        {
            return;
        }
        if (this._startRound)
        {
            // Looked up by child index each frame, so _rewardItemIdx must be a valid child index
            // before _startRound is set.
            Transform rewardChild = this.randomGridNode.GetChild(this._rewardItemIdx);
            if (this._delayTimer > 0f)
            {
                this._delayTimer -= Time.unscaledDeltaTime;
                // Ramp speed: in the first half it climbs from 300 to two thirds of _speed, and in
                // the second half to full _speed. With _delayTime 3 and _speed 1600, that is about
                // 1067 at 1.5 s left and 1600 at 0.
                float delaySpeed = (this._delayTimer > this._delayTime / 2f) ? Mathf.Lerp(this._speed * 0.667f, 300f, (this._delayTimer - this._delayTime / 2f) / (this._delayTime / 2f)) : Mathf.Lerp(this._speed, this._speed * 0.667f, this._delayTimer / (this._delayTime / 2f));
                for (int i = 0; i < this.randomGridNode.childCount; i++)
                {
                    Transform slot = this.randomGridNode.GetChild(i);
                    float previousX = slot.localPosition.x;
                    slot.localPosition -= new Vector3(Time.unscaledDeltaTime * delaySpeed, 0f, 0f);
                    // The roll sound plays once per slot crossing the centre from right to left.
                    if (previousX > this._middle && slot.localPosition.x < this._middle)
                    {
                        VSAudioPlayer.PlayOneShot(VSAudio.UIChestRoll, 1f);
                    }
                    // Wrapping by the full row width keeps the spacing between slots unchanged.
                    if (slot.localPosition.x < this._end)
                    {
                        slot.localPosition += new Vector3(this._start - this._end, 0f, 0f);
                    }
                }
            }
            else
            {
                this.arrow1.gameObject.SetActive(true);
                this.arrow2.gameObject.SetActive(true);
                if (this._state == 0)
                {
                    // This timer sets the minimum time spent at constant speed before slowing may
                    // begin.
                    this._timer -= Time.unscaledDeltaTime;
                    for (int j = 0; j < this.randomGridNode.childCount; j++)
                    {
                        Transform slot = this.randomGridNode.GetChild(j);
                        float previousX = slot.localPosition.x;
                        slot.localPosition -= new Vector3(Time.unscaledDeltaTime * this._curSpeed, 0f, 0f);
                        if (previousX > this._middle && slot.localPosition.x < this._middle)
                        {
                            VSAudioPlayer.PlayOneShot(VSAudio.UIChestRoll, 1f);
                        }
                        if (slot.localPosition.x < this._end)
                        {
                            slot.localPosition += new Vector3(this._start - this._end, 0f, 0f);
                            // Slowing begins only when the winner wraps to the right edge after
                            // the timer has expired, so it always starts from the same spot.
                            if (rewardChild == slot && this._timer < 0f)
                            {
                                // Example: at 1600 with a 1710-unit row and 190 spacing, the
                                // distance is 2 × 1710 + 190 = 3610 and the average of 1600 and
                                // 300 is 950, so _time is about 3.8 s.
                                float averageSpeed = (this._curSpeed + 300f) / 2f;
                                float remainingDistance = 2f * (this._start - this._end) + this._space;
                                this._time = (this._timer = remainingDistance / averageSpeed);
                                this._state++;
                                this._speed = this._curSpeed;
                            }
                        }
                    }
                }
                else if (this._state == 1)
                {
                    // Lands only when the winner is still right of the centre and the speed has
                    // dropped below 325. Otherwise the row keeps moving normally below.
                    if (rewardChild.localPosition.x - this._middle > 0f && this._curSpeed < 325f)
                    {
                        float rewardX = rewardChild.localPosition.x;
                        float nextRewardX = rewardX - Time.unscaledDeltaTime * this._curSpeed;
                        // If this frame's move would carry the winner past the centre, it is
                        // clamped to land exactly at _middle. The round ends and the prize is
                        // shown and credited.
                        if (nextRewardX < this._middle)
                        {
                            this._startRound = false;
                            nextRewardX = this._middle;
                            this.ShowReward();
                            this.GetReward();
                        }
                        // Moves every slot by the winner's step so the spacing holds.
                        float step = nextRewardX - rewardX;
                        for (int k = 0; k < this.randomGridNode.childCount; k++)
                        {
                            Transform slot = this.randomGridNode.GetChild(k);
                            float previousX = slot.localPosition.x;
                            slot.localPosition += new Vector3(step, 0f, 0f);
                            if (previousX > this._middle && slot.localPosition.x < this._middle)
                            {
                                VSAudioPlayer.PlayOneShot(VSAudio.UIChestRoll, 1f);
                            }
                            if (slot.localPosition.x < this._end)
                            {
                                slot.localPosition += new Vector3(this._start - this._end, 0f, 0f);
                            }
                        }
                    }
                    else
                    {
                        // While still fast, or once the winner has passed the centre, the row
                        // keeps moving. A winner that slowed down left of the centre goes round
                        // once more at about 300 before landing.
                        for (int l = 0; l < this.randomGridNode.childCount; l++)
                        {
                            Transform slot = this.randomGridNode.GetChild(l);
                            float previousX = slot.localPosition.x;
                            slot.localPosition -= new Vector3(Time.unscaledDeltaTime * this._curSpeed, 0f, 0f);
                            if (previousX > this._middle && slot.localPosition.x < this._middle)
                            {
                                VSAudioPlayer.PlayOneShot(VSAudio.UIChestRoll, 1f);
                            }
                            if (slot.localPosition.x < this._end)
                            {
                                slot.localPosition += new Vector3(this._start - this._end, 0f, 0f);
                            }
                        }
                    }
                    this._timer -= Time.unscaledDeltaTime;
                    // Lerp clamps its fraction to 0–1, so speed falls linearly from _speed to 300
                    // over _time and then holds at 300. It dips below the 325 landing threshold
                    // only in the last 25/(_speed - 300) of _time, about 1.8% at 1700.
                    this._curSpeed = Mathf.Lerp(300f, this._speed, this._timer / this._time);
                }
            }
        }
        if (this.panelChestRandom.activeSelf)
        {
            for (int m = 0; m < this.randomGridNode.childCount; m++)
            {
                Transform slot = this.randomGridNode.GetChild(m);
                float scale = 1f;
                // Slots within half a spacing of the centre (±95 with _space 190) are drawn at 1.5
                // scale, others at 1.
                if (slot.localPosition.x - this._middle < this._space * 0.5f && slot.localPosition.x - this._middle > -this._space * 0.5f)
                {
                    scale = 1.5f;
                }
                else
                {
                    scale = 1f;
                }
                slot.localScale = new Vector3(scale, scale, 1f);
                // The focus window is narrower on the left: from 47.5 left of the centre to 95
                // right of it. A slot just past the centre loses the colour before it loses the
                // scale.
                if (slot.localPosition.x - this._middle < this._space * 0.5f && slot.localPosition.x - this._middle > -this._space * 0.25f)
                {
                    slot.GetComponent<VSChestItem>().SetFocusColor(true);
                }
                else
                {
                    slot.GetComponent<VSChestItem>().SetFocusColor(false);
                }
            }
        }
    }
    /// <summary>
    /// Starts a roll with a 3 s speed ramp. Phase 0 then lasts 0.3–0.5 s, and the top speed is an
    /// integer from 1500 to 1699, since int Range excludes 1700.
    /// </summary>
    private void _StartRound()
    {
        this.imageChest.gameObject.SetActive(false);
        this.panelChestRandom.SetActive(true);
        this._startRound = true;
        this._state = 0;
        this._delayTimer = (this._delayTime = 3f);
        this._time = (this._timer = UnityEngine.Random.Range(0.3f, 0.5f));
        this._curSpeed = (this._speed = (float)UnityEngine.Random.Range(1500, 1700));
    }
    private void _OnUpdate(float v)
    {
    }
    /// <summary>
    /// Starts a roll directly in the slowing phase once Start has measured the row.
    /// </summary>
    private IEnumerator _QuickOpen()
    {
        yield return new WaitUntil(() => this._init);
        this.arrow1.gameObject.SetActive(true);
        this.arrow2.gameObject.SetActive(true);
        this.panelChestRandom.gameObject.SetActive(true);
        this.panelChestAgain_10.gameObject.SetActive(false);
        this.toggleSkipAnim.gameObject.SetActive(false);
        this.buttonOK.gameObject.SetActive(false);
        this.buttonOpen.gameObject.SetActive(false);
        this.imageChest.gameObject.SetActive(false);
        this.desc.text = string.Empty;
        Transform reward = this.randomGridNode.GetChild(this._rewardItemIdx);
        // Shifts the row so the winner sits exactly at _start. Slots pushed outside [_end, _start]
        // are wrapped by one row width, which keeps the spacing.
        float offset = this._start - reward.localPosition.x;
        for (int i = 0; i < this.randomGridNode.childCount; i++)
        {
            Transform child = this.randomGridNode.GetChild(i);
            Vector3 position = child.localPosition;
            position.x += offset;
            if (position.x < this._end)
            {
                position.x += this._start - this._end;
            }
            if (position.x > this._start)
            {
                position.x -= this._start - this._end;
            }
            child.localPosition = position;
        }
        // Example with a 1710-unit row and 190 spacing: the distance is 2090 over an average of
        // 1000, so _time is 2.09 s. The winner wraps once, ends near _start - 380, two spacings
        // right of a centre at _start - 760, and then crawls in at about 300.
        this._curSpeed = (this._speed = 1700f);
        float averageSpeed = (this._curSpeed + 300f) / 2f;
        float travelDistance = this._start - this._end + this._space * 2f;
        this._time = (this._timer = travelDistance / averageSpeed);
        this._state = 1;
        this._startRound = true;
        yield break;
    }
    /// <summary>
    /// Entry point once an Init method has filled the slots and chosen the winner. It hides all
    /// controls; _QuickOpen reveals the roll.
    /// </summary>
    public void StartRound()
    {
        // Activated first because StartCoroutine cannot start on an inactive game object.
        base.gameObject.SetActive(true);
        this.arrow1.gameObject.SetActive(false);
        this.arrow2.gameObject.SetActive(false);
        this.panelChestRandom.gameObject.SetActive(false);
        this.panelChestAgain_10.gameObject.SetActive(false);
        this.toggleSkipAnim.gameObject.SetActive(false);
        this.buttonOK.gameObject.SetActive(false);
        this.buttonOpen.gameObject.SetActive(false);
        this.imageChest.gameObject.SetActive(false);
        this.desc.text = string.Empty;
        base.StartCoroutine(this._QuickOpen());
    }
    private void _PlayOpenSound()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UILoading, 1f);
    }
    /// <summary>
    /// Unlocks a unit, base skill or turret by name, according to its research entry, only when the
    /// fleet does not already have it. Each branch completes the research, saves all data, rebuilds
    /// the fleet and refreshes the research panel if one exists.
    /// </summary>
    private void _Unlock(string name)
    {
        GenericType genericType = VSWorldData.reserach.researchCondition[name].genericType;
        if (genericType == GenericType.Unit)
        {
            VSPlayerUnitInfo unitInfo = VSWorldData.fleet.GetUnitInfo(name);
            if (unitInfo == null)
            {
                VSWorldData.reserach.Complete(name);
                VSWorldData.fleet.UnlockUnit(name);
                VSWorldData.SaveAll();
                VSGenericPlayerFleet.Rebuild();
                if (VSResearchPanel.instance != null)
                {
                    VSResearchPanel.instance.Renew();
                }
            }
        }
        else if (genericType == GenericType.BaseSkill)
        {
            if (!VSWorldData.fleet.HasSkill(name))
            {
                VSWorldData.fleet.UnlockSkill(name);
                VSWorldData.reserach.Complete(name);
                VSWorldData.SaveAll();
                VSGenericPlayerFleet.Rebuild();
                if (VSResearchPanel.instance != null)
                {
                    VSResearchPanel.instance.Renew();
                }
            }
        }
        else if (genericType == GenericType.Turret && !VSWorldData.fleet.HasTurret(name))
        {
            VSWorldData.fleet.UnlockTurret(name);
            VSWorldData.reserach.Complete(name);
            VSWorldData.SaveAll();
            VSGenericPlayerFleet.Rebuild();
            if (VSResearchPanel.instance != null)
            {
                VSResearchPanel.instance.Renew();
            }
        }
    }
    /// <summary>
    /// Credits one shop cell by its rewardType code: 1 adds research count for the blueprint, 3
    /// adds a part, 4 creates a custom unit, 0 adds money and 2 adds fuel. Other codes add nothing,
    /// and nothing is saved here.
    /// </summary>
    public void GetReward_10(int index)
    {
        VSChestItem rewardItem = this.panelAgain_10.GetChild(index).GetComponent<VSChestItem>();
        if (rewardItem.rewardType == 1)
        {
            VSWorldData.reserach.Add(rewardItem.blueprintName, rewardItem.count);
        }
        else if (rewardItem.rewardType == 3)
        {
            WorldData.partWarehouse.AddPart(rewardItem.partData, false);
        }
        else if (rewardItem.rewardType == 4)
        {
            CustomUnitTemplateDefine.CreateUnit(rewardItem.customUnitName);
        }
        else if (rewardItem.rewardType == 0)
        {
            VSWorldData.account.AddMoney(rewardItem.count);
        }
        else if (rewardItem.rewardType == 2)
        {
            // Fuel is capped: with fuel 90, max 100 and a count of 20, the total 110 is cut to
            // 100.
            VSWorldData.info.fuel += (long)rewardItem.count;
            if (VSWorldData.info.fuel > VSWorldData.info.maxFuel)
            {
                VSWorldData.info.fuel = VSWorldData.info.maxFuel;
            }
        }
    }
    /// <summary>
    /// Credits the winning slot with the same codes as GetReward_10, but saves research, account or
    /// info right away for those types. Parts and custom units get no save call here. The callback
    /// runs afterwards.
    /// </summary>
    public void GetReward()
    {
        VSChestItem rewardItem = this.randomGridNode.GetChild(this._rewardItemIdx).GetComponent<VSChestItem>();
        if (rewardItem.rewardType == 1)
        {
            VSWorldData.reserach.Add(rewardItem.blueprintName, rewardItem.count);
            VSWorldData.reserach.Save();
        }
        else if (rewardItem.rewardType == 3)
        {
            WorldData.partWarehouse.AddPart(rewardItem.partData, true);
        }
        else if (rewardItem.rewardType == 4)
        {
            CustomUnitTemplateDefine.CreateUnit(rewardItem.customUnitName);
        }
        else if (rewardItem.rewardType == 0)
        {
            VSWorldData.account.AddMoney(rewardItem.count);
            VSWorldData.account.Save();
        }
        else if (rewardItem.rewardType == 2)
        {
            // Capped at maxFuel the same way as in GetReward_10.
            VSWorldData.info.fuel += (long)rewardItem.count;
            if (VSWorldData.info.fuel > VSWorldData.info.maxFuel)
            {
                VSWorldData.info.fuel = VSWorldData.info.maxFuel;
            }
            VSWorldData.info.Save();
        }
        if (this.onGetReward != null)
        {
            this.onGetReward();
        }
    }
    /// <summary>
    /// Called from Update just before GetReward in the frame the winner lands. It shows the OK
    /// button and the item's text in its colour, and hides the arrows.
    /// </summary>
    public void ShowReward()
    {
        VSChestItem rewardItem = this.randomGridNode.GetChild(this._rewardItemIdx).GetComponent<VSChestItem>();
        this.buttonOK.gameObject.SetActive(true);
        this.desc.text = rewardItem.GetStr();
        this.desc.color = rewardItem.itemColor;
        this.arrow1.gameObject.SetActive(false);
        this.arrow2.gameObject.SetActive(false);
        VSAudioPlayer.PlayOneShot(VSAudio.UIChestOpen, 1f);
    }
}
