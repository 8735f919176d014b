/*
 * A collectible battle pickup that pops in, swings and scales, then applies its reward to the
 * player's battle state when tapped or when its life runs out. Init either takes an explicit type
 * and value or rolls a random reward, with the table row picked by how many parts were already
 * collected this battle. Apply adds the reward to VS2BattleMain, shows a pop-up text, notifies
 * VSItemDropper.onItemGet and destroys the object. Rewards apply only once the spawn tween has
 * finished, which sets start.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class VSItem : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
{
    public Sprite skillPointSprite;
    public Sprite buildPointSprite;
    public Sprite moneySprite;
    public Sprite itemSkillBombSprite;
    public Sprite itemSkillMissilesSprite;
    public Sprite itemDoubleReward;
    public Sprite productPointSprite;
    public Sprite partSprite;
    public Sprite partComponentSprite;
    public Sprite billSprite;
    public Sprite blueprintSprite;
    public Sprite partDesignSprite;

    private const float MOVE_SPEED_A = 800;
    private const float END_DISTANCE_SQAURE = 400; // 20 * 20
    private const float RORATE_SPEED_A = 30;
    private Transform m_Icon;
	private Transform m_IconBottom;
    /// <summary>
    /// Current swing speed of the icon in degrees per second; Update changes it every frame.
    /// </summary>
    private float m_Speed = 30;

    private VSItemType itemType;
    private int value;

    /// <summary>
    /// Seconds left before the item shrinks away; it pulses from 5 seconds left and disappears at
    /// 0.
    /// </summary>
    private float leftTime = 40.0f;
    /// <summary>
    /// Set when the pop-in tween ends; until then, taps and expiry give no reward.
    /// </summary>
    private bool start;
    private bool startDispear;
    private bool dispear;

    void Awake()
    {
        m_Icon = transform.Find("Icon");
		m_IconBottom = transform.Find("IconBottom");

        // Grows the item from 5 percent size with an elastic ease; iTween calls _OnComplete by
        // message when done.
        iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "_OnComplete"));

        // Notifies the listener with this position 0.75 s after spawn. This is skipped if no
        // listener is set when the item is created.
        if (VSItemDropper.onItemDrop != null)
        {
            Invoke("_OnItemDrop", 0.75f);
        }
    }

    private void _OnItemDrop()
    {
        // Passes the item's position at the moment the delayed call fires.
        VSItemDropper.onItemDrop(transform.position);
    }

    private void _OnComplete()
    {
        start = true;
    }

    void Update()
    {
        // While paused, the item neither ages nor animates.
        if (Common.pause)
            return;

        leftTime -= Time.deltaTime;

        float angle = m_Icon.eulerAngles.z;
        angle += m_Speed * Time.deltaTime;

        // Between 0 and 180 degrees the speed drops by 30 per second, and otherwise it grows by
        // the same amount. The icon therefore swings back and forth around 0 instead of spinning
        // freely.
        m_Speed += ((angle > 0 && angle < 180) ? -30.0f : RORATE_SPEED_A) * Time.deltaTime;

        m_Icon.transform.eulerAngles = new Vector3(0, 0, angle);


        float angle2 = m_IconBottom.eulerAngles.z;
        // The bottom image turns steadily at 120 degrees per second.
        angle2 += 120 * Time.deltaTime;
		m_IconBottom.transform.eulerAngles = new Vector3(0, 0, angle2);



        // dis is the icon's angular distance from 0, folded into 0 to 180 because eulerAngles
        // reports 0 to 360.
        float dis;
        if (angle > 0 && angle < 180)
            dis = angle;
        else if (angle < 0)
            dis = -angle;
        else
            dis = 360 - angle;

        // Scale grows with the tilt: 45 degrees gives 1.5, and 300 degrees gives dis 60 and a
        // scale of about 1.67.
        float s = 1 + dis / 90;

        m_Icon.transform.localScale = new Vector3(s, s, 1);

        // Runs once: replaces any running tween with a pulsing ping-pong scale for the last five
        // seconds.
        if (startDispear == false && leftTime < 5)
        {
            startDispear = true;
            iTween.Stop(gameObject);
            iTween.ScaleBy(gameObject, iTween.Hash("x", 0.75f, "y", 0.75f, "time", 0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
        }

        // Runs once at expiry; the shrink tween's completion applies the reward if start is set,
        // then destroys the item.
        if (leftTime < 0.0f && dispear == false)
        {
            dispear = true;
            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "_OnCompleteDispear"));
        }

        // A stopped battle with winner 0 shrinks the item the same way, however much time is left.
        if (VS2BattleMain.instance.isGameStop && VS2BattleMain.instance.winner == 0)
        {
            dispear = true;
            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "_OnCompleteDispear"));
        }
    }

    /// <summary>
    /// Reached only through the shrink tweens, so an expiring item is still collected if its pop-in
    /// had finished.
    /// </summary>
    public void _OnCompleteDispear()
    {
        if (start)
        {
            Apply();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// A tap applies at once, and Apply destroys the item, so the shrink path is not needed.
    /// </summary>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData data)
    {
        if (start)
        {
            Apply();
        }
    }

    /// <summary>
    /// With no type given, a reward is rolled from the current mission; otherwise the given type is
    /// used. DoubleReward returns before value is set, so it keeps the field's default.
    /// </summary>
    public void Init(VSItemType typeInput = VSItemType.None, int valueInput = 0)
    {
        if (typeInput == VSItemType.DoubleReward)
        {
            itemType = typeInput;
            m_Icon.GetComponent<SpriteRenderer>().sprite = itemDoubleReward;
            return;
        }

        itemType = VSItemType.None;

        // Bomb and Missiles force value 1 and Part forces 0; every other listed type takes
        // valueInput. A type without a branch here keeps its type but gets no new sprite.
        if(typeInput != VSItemType.None)
        {
            itemType = typeInput;
            if (itemType == VSItemType.Bomb)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = itemSkillBombSprite;
                itemType = VSItemType.Bomb;
                value = 1;
            }
            else if (itemType == VSItemType.Missiles)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = itemSkillMissilesSprite;
                itemType = VSItemType.Missiles;
                value = 1;
            }
            else if (itemType == VSItemType.Money)
            {
                itemType = VSItemType.Money;
                m_Icon.GetComponent<SpriteRenderer>().sprite = moneySprite;
                value = valueInput;
            }
            else if (itemType == VSItemType.BuildPoint)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = buildPointSprite;
                itemType = VSItemType.BuildPoint;
                value = valueInput;
            }
            else if (itemType == VSItemType.SkillPoint)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = skillPointSprite;
                itemType = VSItemType.SkillPoint;
                value = valueInput;
            }
            else if (itemType == VSItemType.ProductPoint)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = productPointSprite;
                itemType = VSItemType.ProductPoint;
                value = valueInput;
            }
            else if (itemType == VSItemType.Part)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = partSprite;
                itemType = VSItemType.Part;
                value = 0;
            }
            else if (itemType == VSItemType.PartComponent)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = partComponentSprite;
                itemType = VSItemType.PartComponent;
                value = valueInput;
            }
            else if (itemType == VSItemType.Bill)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = billSprite;
                itemType = VSItemType.Bill;
                value = valueInput;
            }
            else if (itemType == VSItemType.Blueprint)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = blueprintSprite;
                itemType = VSItemType.Blueprint;
                value = valueInput;
            }
            else if (itemType == VSItemType.PartDesign)
            {
                m_Icon.GetComponent<SpriteRenderer>().sprite = partDesignSprite;
                itemType = VSItemType.PartDesign;
                value = valueInput;
            }
            return;
        }

        // Mission 0 takes its money base from the pirate table by the mission's level; other
        // missions use their own id. Both depend on hard mode.
        int missionId = VSSetting.missionSelect;
        var mission = VSMissionDefine.missionData.Get(missionId);
        int moneyBase;
        if (missionId == 0)
            moneyBase = VSConst.GetPirateRewardBase(mission.level, VSSetting.IsHard());
        else
            moneyBase = VSConst.GetMisssionRewardBase(missionId, VSSetting.IsHard());

        // Each of the four rows holds eleven values, one for each action passed to ChooseAction
        // below, in the same order. The rows differ only in the ninth and eleventh entries. Only
        // the fifth, seventh, ninth and eleventh entries are non-zero, pairing with the Money,
        // Bill, Part-or-Money and Blueprint actions.
        var rewardPack = new float[][] {
            new float[] {
                0.000f,
                0.000f,
                0.000f,
                0.000f,
                50.000f,
                0.000f,
                0.100f,
                0.000f,
                40.000f,
                0.000f,
                10f, },
            new float[] {
                0.000f,
                0.000f,
                0.000f,
                0.000f,
                50.000f,
                0.000f,
                0.100f,
                0.000f,
                15.000f,
                0.000f,
                10f, }, 
            new float[] {
                0.000f, 
                0.000f,
                0.000f,
                0.000f,
                50.000f,
                0.000f,
                0.100f,
                0.000f,
                5.000f,
                0.000f,
                5f,}, 
            new float[] {
                0.000f,
                0.000f,
                0.000f,
                0.000f,
                50.000f,
                0.000f,
                0.100f,
                0.000f,
                0.000f,
                0.000f,
                3f,}

        };
        // Picks the row by parts already collected this battle, capped at 3: none uses row 0, and
        // three or more use row 3.
        int pack = Mathf.Min(3, VS2BattleMain.instance.partBattleGet);
        CibaRandom.ChooseAction(CibaRandom.Choose(rewardPack[pack]),
            () => {
                m_Icon.GetComponent<SpriteRenderer>().sprite = itemSkillBombSprite;
                itemType = VSItemType.Bomb;
                value = 1;
            },
            () => {
                m_Icon.GetComponent<SpriteRenderer>().sprite = itemSkillMissilesSprite;
                itemType = VSItemType.Missiles;
                value = 1;
            },
            () => {
                m_Icon.GetComponent<SpriteRenderer>().sprite = buildPointSprite;
                itemType = VSItemType.BuildPoint;
                // Unity's integer Range excludes the upper bound, so this gives 4 to 8 points.
                value = UnityEngine.Random.Range(4, 9);
            },
            () => {
                m_Icon.GetComponent<SpriteRenderer>().sprite = skillPointSprite;
                itemType = VSItemType.SkillPoint;
                value = UnityEngine.Random.Range(4, 9);
            },
            () => {
                itemType = VSItemType.Money;
                m_Icon.GetComponent<SpriteRenderer>().sprite = moneySprite;
                value = UnityEngine.Random.Range(moneyBase / 3, moneyBase / 5);
            },
            () => {
                itemType = VSItemType.ProductPoint;
                m_Icon.GetComponent<SpriteRenderer>().sprite = productPointSprite;
                // Gives 1 to 5 product points.
                value = UnityEngine.Random.Range(1, 6);
            },
            () => {
                itemType = VSItemType.Bill;
                m_Icon.GetComponent<SpriteRenderer>().sprite = billSprite;
                value = 1;
            },
            () => {
                itemType = VSItemType.PartComponent;
                m_Icon.GetComponent<SpriteRenderer>().sprite = partComponentSprite;
                value = 1;
            },
            () => {
                // After three parts this battle, this action gives money instead of another part.
                if (VS2BattleMain.instance.partBattleGet > 2)
                {
                    itemType = VSItemType.Money;
                    m_Icon.GetComponent<SpriteRenderer>().sprite = moneySprite;
                    value = UnityEngine.Random.Range(moneyBase / 3, moneyBase / 5);
                }
                else
                {
                    itemType = VSItemType.Part;
                    m_Icon.GetComponent<SpriteRenderer>().sprite = partSprite;
                    value = 1;
                }
            }
            ,() => {
                // After two part designs this battle, this action yields a part component instead.
                if (VS2BattleMain.instance.partDesignBattleGet > 1)
                {
                    itemType = VSItemType.PartComponent;
                    m_Icon.GetComponent<SpriteRenderer>().sprite = partComponentSprite;
                    value = 1;
                }
                else
                {
                    itemType = VSItemType.PartDesign;
                    m_Icon.GetComponent<SpriteRenderer>().sprite = partDesignSprite;
                    value = 1;
                }
            },
            () => {
                itemType = VSItemType.Blueprint;
                m_Icon.GetComponent<SpriteRenderer>().sprite = blueprintSprite;
                value = 1;
            }
        );
    }

    public void Apply()
    {
        // An item with no type is left in place: no notice, no sound and no destroy.
        if (itemType == VSItemType.None)
            return;

        if (VSItemDropper.onItemGet != null)
            VSItemDropper.onItemGet(itemType);

        // Sound
        VSAudioPlayer.PlayOneShot(VSAudio.UIGetItem, 1.0f);

        var battle = VS2BattleMain.instance;

        switch (itemType)
        {
            case VSItemType.BuildPoint:

                // Build and skill points are clamped to the building's maximums, so pickup value
                // beyond them is lost.
                battle.player0Building.point += value;
                if (battle.player0Building.point > battle.player0Building.maxPoint)
                    battle.player0Building.point = battle.player0Building.maxPoint;

                string addText2 = CibaLocalization.FormatScene("ItemBuildPoint", value);
                BattleTextPopManager.Draw(addText2, Color.white, transform.position, true);
                break;
            case VSItemType.SkillPoint:

                battle.player0Building.skillPoint += value;
                if (battle.player0Building.skillPoint > battle.player0Building.skillMaxPoint)
                    battle.player0Building.skillPoint = battle.player0Building.skillMaxPoint;

                string addText3 = CibaLocalization.FormatScene("ItemSkillPoint", value);
                BattleTextPopManager.Draw(addText3, Color.white, transform.position, true);
                break;
            case VSItemType.Money:

                // Money, bills and product points add the full value to their battle totals
                // without a cap.
                battle.moneyBattleGet += value;

                string addText1 = CibaLocalization.FormatScene("ItemMoney", value);
                BattleTextPopManager.Draw(addText1, Color.white, transform.position, true);
                break;
            case VSItemType.Bomb:

                string addText4 = CibaLocalization.FormatScene("ItemBomb", value);
                BattleTextPopManager.Draw(addText4, Color.white, transform.position, true);

                battle.player0itemSkill.CreateBomb(transform.position);
                break;
            // Bomb and Missiles hand the effect to the battle's item skill at this position; the
            // value only appears in the text.
            case VSItemType.Missiles:

                string addText5 = CibaLocalization.FormatScene("ItemMissiles", value);
                BattleTextPopManager.Draw(addText5, Color.white, transform.position, true);

                battle.player0itemSkill.CreateMissiles(transform.position);
                break;
            case VSItemType.DoubleReward:

                // Double reward shows its text with 0 and only sets a flag on the battle.
                string addText6 = CibaLocalization.FormatScene("ItemDoubleReward", 0);
                BattleTextPopManager.Draw(addText6, Color.white, transform.position, true);

                battle.doubleRewardGotton = true;
                break;
            case VSItemType.Bill:

                battle.billBattleGet += value;

                string addText7 = CibaLocalization.FormatScene("ItemBill", value);
                BattleTextPopManager.Draw(addText7, Color.white, transform.position, true);
                break;
            case VSItemType.ProductPoint:

                battle.productPointBattleGet += value;

                string addText8 = CibaLocalization.FormatScene("ItemProductPoint", value);
                BattleTextPopManager.Draw(addText8, Color.white, transform.position, true);
                break;
            case VSItemType.PartComponent:

                // Parts, components and blueprints count one per pickup, whatever value holds.
                battle.partFragmentCountBattleGet += 1;

                string addText9 = CibaLocalization.FormatScene("ItemPartComponent", value);
                BattleTextPopManager.Draw(addText9, Color.white, transform.position, true);
                break;
            case VSItemType.Part:

                // Raising this count moves later random rolls in Init to higher rows of
                // rewardPack.
                battle.partBattleGet += 1;

                string addText10 = CibaLocalization.FormatScene("ItemPart", value);
                BattleTextPopManager.Draw(addText10, Color.white, transform.position, true);
                break;
            case VSItemType.Blueprint:

                battle.blueprintBattleGet += 1;

                string addText11 = CibaLocalization.FormatScene("ItemBlueprint", value);
                BattleTextPopManager.Draw(addText11, Color.white, transform.position, true);
                break;
        }

        Destroy(gameObject);
    }
}
