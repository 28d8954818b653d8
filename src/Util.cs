/*
 * Gathers static helpers for a 2D battle game. Aiming works as a chain: GetAttackSpeed,
 * GetAttackDir and GetReboundDir take the weapon's launch speed and gravity, get a straight-line
 * aim point from calculateLinearTrajectory, then pass it to calculateNoneLinearTrajectory, which
 * finds the launch angle with formulaProjectile and turns it back into a world point.
 * GetAIFormationLevels spends a budget of level-ups on an AI formation, each one going to the slot
 * with the lowest score from GetAIObjLevelUpRate. The other helpers parse table cells into
 * numbers, vectors and dictionaries, format seconds as clock text, check currencies, build and
 * serialise formations, and do small string, transform and file jobs. Several of them read shared
 * game state: GameConfige flags, PlayerData, GameManager lists and AITacticManager's aim target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Rendering;
using UnityEngine.Networking;
using XLua;
using UnityEngine.SceneManagement;

public partial class Util
{
    /// <summary>
    /// 根据配置表和升级表，随机生成将要挂在AI上的新的formation。
    /// </summary>
    public static FormationData GetAIFormationLevels(FormationData formation, int addTimes)
    {
        // Each unit's quality row in this array is taken off the level-up budget below, so a
        // formation of high-quality units gets fewer extra levels; if a budget falls to zero or
        // below, its loop does not run.
        int[] addArr = GameDefines.Quality_Level_Add_Arr;   //每怪物的追加等级加成对其它怪物升级时产生的影响
         
        // Splits the budget about 6 to 5 between animals and boards, truncating: addTimes 22 gives
        // 12 animal and 10 board level-ups, and addTimes 5 gives 2 and 3.
        int animalAddTimes = (int)(addTimes * 6f / 11f); //要提升的动物个数
        int boardAddTimes = addTimes - animalAddTimes;  //要提升的怪物个数

        foreach (var item in formation.actorsDic)
        {
            var dataAnimal = TableAnimals.Instance.GetData(item.Value.TypeID);
            animalAddTimes -= addArr[dataAnimal.quality - 1];   //一个生物的加成会导致另一批生物少升级，这里考虑到了不同品质对动物的影响也是不同的
        }
        foreach (var item in formation.boardsDic)
        {
            var dataBoard = TableBoards.Instance.GetData(item.Value.TypeID);
            boardAddTimes -= addArr[dataBoard.quality - 1]; //一个生物的加成会导致另一批生物少升级，这里考虑到了不同品质对动物的影响也是不同的
        }
        //更新动物升级情况
        for (int k = 0; k < animalAddTimes; k++)
        {
            // Scores are rebuilt on every pass because the previous pass may have raised a level,
            // which raises that slot's score; the random part in GetAIObjLevelUpRate is also drawn
            // again.
            Dictionary<int, int> posLevelDic = new Dictionary<int, int>();
            foreach (var item in formation.actorsDic)
            {
                posLevelDic.Add(item.Value.PosID, GetAIObjLevelUpRate(item.Value.PosID, formation.formationID, item.Value.TypeID, item.Value.Level, BeReplacedType.Animal));
            }
            // Picks the slot with the smallest positive score. A -1 score (level 25 or more) is
            // never picked, and on a tie the first slot met in dictionary order stays.
            int randomPos = -1;
            int posID = 0;
            foreach (var item in posLevelDic)
            {
                if (item.Value < randomPos || randomPos < 0)
                {
                    if (item.Value > 0)
                    {
                        randomPos = item.Value;
                        posID = item.Key;
                    }
                }
            }
            // Slot numbers start at 1, so 0 means no slot qualified; the pass is still used up, so
            // the levels actually added can be fewer than the budget.
            if (posID > 0)
            {
                formation.actorsDic[posID].Level += 1;  //每一次角色有X%的几率攻击到++的次数
            }
        }
        //更新怪物升级情况
        for (int k = 0; k < boardAddTimes; k++)
        {
            // Same selection as the animal loop, but scored with the board quality and the board
            // random range.
            Dictionary<int, int> posLevelDic = new Dictionary<int, int>();
            foreach (var item in formation.boardsDic)
            {
                posLevelDic.Add(item.Value.PosID, GetAIObjLevelUpRate(item.Value.PosID, formation.formationID, item.Value.TypeID, item.Value.Level, BeReplacedType.Board));
            }
            int randomPos = -1;
            int posID = 0;
            foreach (var item in posLevelDic)
            {
                if (item.Value < randomPos || randomPos < 0)
                {
                    if (item.Value > 0)
                    {
                        randomPos = item.Value;
                        posID = item.Key;
                    }
                }
            }
            if (posID > 0)
            {
                formation.boardsDic[posID].Level += 1;  //每一次建筑有Y%的几率攻击到++的次数
            }
        }

        FormationData newFormation = new FormationData()
        {
            actorsDic = new Dictionary<int, NewActorData>(),
            boardsDic = new Dictionary<int, NewBoardData>(),
            formationID = formation.formationID,
            formationValue1 = formation.formationValue1,
            formationValue2 = formation.formationValue2,
            formationValue3 = formation.formationValue3
        };
        // These assignments replace the empty dictionaries made just above with the input's own
        // dictionary objects, so the result and the argument share the raised levels.
        newFormation.actorsDic = formation.actorsDic;
        newFormation.boardsDic = formation.boardsDic;
        return newFormation;
    }
    private static int GetAIObjLevelUpRate(int posID, int formationID, int typeID, int Level, BeReplacedType type)
    {
        // Scores a slot for the next level-up: its current level, plus a quality bonus, plus a
        // random part that depends on the slot's row in the formation layout. A lower score wins
        // in GetAIFormationLevels.
        int[] positionLevelup = new int[] { 0, 3, 6 };  //不同品质会造成的额外等级差，品质越高等级差越大
        // Level 25 is the cap here; -1 makes the caller skip this slot.
        if (Level >= 25)
        {
            return -1;
        }
        // Slots missing from the switch for a layout keep posLevel 0. formationID 1 and 2 have
        // their own tables, and every other id uses the third.
        int posLevel = 0; //禽行阵越前排，值越小，越容易给自身上增加属性。
        if (formationID == 1)
        {
            switch (posID)
            {
                case 16:
                    posLevel = 0;
                    break;
                case 7:
                    posLevel = 1;
                    break;
                case 14:
                    posLevel = 1;
                    break;
                case 3:
                    posLevel = 2;
                    break;
                case 11:
                    posLevel = 2;
                    break;
                case 1:
                    posLevel = 3;
                    break;
                case 2:
                    posLevel = 3;
                    break;
                case 5:
                    posLevel = 2;
                    break;
                case 8:
                    posLevel = 3;
                    break;
                case 9:
                    posLevel = 3;
                    break;
                case 12:
                    posLevel = 2;
                    break;
            }
        }
        else if (formationID == 2)
        {
            switch (posID)
            {
                case 16:
                    posLevel = 0;
                    break;
                case 7:
                    posLevel = 1;
                    break;
                case 14:
                    posLevel = 1;
                    break;
                case 3:
                    posLevel = 2;
                    break;
                case 11:
                    posLevel = 3;
                    break;
                case 1:
                    posLevel = 2;
                    break;
                case 2:
                    posLevel = 2;
                    break;
                case 5:
                    posLevel = 2;
                    break;
                case 8:
                    posLevel = 4;
                    break;
                case 9:
                    posLevel = 4;
                    break;
                case 12:
                    posLevel = 3;
                    break;
            }
        }
        else
        {
            switch (posID)
            {
                case 16:
                    posLevel = 0;
                    break;
                case 7:
                    posLevel = 1;
                    break;
                case 14:
                    posLevel = 3;
                    break;
                case 3:
                    posLevel = 2;
                    break;
                case 11:
                    posLevel = 3;
                    break;
                case 1:
                    posLevel = 2;
                    break;
                case 2:
                    posLevel = 4;
                    break;
                case 5:
                    posLevel = 1;
                    break;
                case 8:
                    posLevel = 4;
                    break;
                case 9:
                    posLevel = 4;
                    break;
                case 12:
                    posLevel = 4;
                    break;
            }
        }
        int addLevel = 0;
        if (type == BeReplacedType.Animal)
        {
            int quality = TableAnimals.Instance.GetData(typeID).quality;
            // Units above _infiniteID step back two quality rows instead of one, so they use the
            // bonus one row lower; quality 3 gives index 2 normally and index 1 for such a unit.
            if (typeID > GameDefines._infiniteID) {quality -= 2; } else { quality -= 1; }
            addLevel += positionLevelup[quality];
            // RandomRange excludes its maximum and posLevel / 2 is integer division: posLevel 0 or
            // 1 draws 0 to 2, posLevel 2 or 3 draws 0 to 1, and posLevel 4 always draws 0. Front
            // slots therefore get the widest random add.
            addLevel += RandomRange(0, 3 - posLevel / 2);
        }
        else
        {
            addLevel += positionLevelup[TableBoards.Instance.GetData(typeID).quality - 1];
            // Boards go the other way: (posLevel + 1) / 2 + 1 is 1 for posLevel 0, 2 for posLevel
            // 1 or 2, and 3 for posLevel 3 or 4, so the draw is 0, 0 to 1, or 0 to 2.
            addLevel += RandomRange(0, (posLevel + 1) / 2 + 1);
        }
        // Example: an animal of quality 2 at level 5 in slot 16 of layout 1 scores 3 + (0 to 2) +
        // 5, which is 8 to 10.
        addLevel += Level;
        return addLevel;
    }
    public static Vector3 GetReboundDir(Weapon weapon, Transform attacker, Transform target, bool forceHighAttack = false)
    {
        //求速度方向
        float gunVelocity = weapon.velocityCOE;
        // Aims at a given target using the straight-line point and then the ballistic solve with
        // gravity. It takes the high arc when it is forced or when the weapon's isHighAttack flag
        // is already set, and returns a unit vector from the attacker's body toward the aim point.
        Vector3 gunPosition = attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;
        Vector3 aircraftVelocity = Vector3.zero;
        float velocityDir = aircraftVelocity.magnitude;

        //先求出目标在直线上的点
        Vector3 lineHitPoint = calculateLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward);

        // The solver needs the vertical acceleration of this weapon's own body: world 2D gravity
        // scaled by its Rigidbody2D, which is normally negative; moon mode makes it positive.
        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }

        // With a target speed of 0 the linear point is target.position, and the ballistic solve
        // returns Vector3.zero when the launch speed cannot reach it.
        Vector3 hitPoint = calculateNoneLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward, lineHitPoint, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, forceHighAttack || weapon.isHighAttack);

        if (hitPoint == Vector3.zero)
        {
            // With no ballistic solution, attackers of type 10004 and 10005 aim 30 units above the
            // target and every other type aims straight at it, so a direction is still produced.
            if (attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID() == 10004 || attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID() == 10005)
            {
                // 弹道式武器:真平弹 弧平弹
                hitPoint = target.position + Vector3.up * 30;
            }
            else
            {
                hitPoint = target.position;
            }
        }

        Vector3 dir = hitPoint - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;

        return dir.normalized;
    }
    public static Vector3 GetAttackSpeed(Weapon weapon, Transform attacker, bool isJuji)
    {
        //求速度方向
        float gunVelocity = weapon.velocityCOE;
        // Picks the launch direction for an AI shooter. The target is AITacticManager's aim
        // target, or GetTraget's pick outside PvP when there is none. The method adds an aiming
        // error that shrinks as AI IQ rises and records on the weapon whether the high arc was
        // chosen. isJuji turns off the high arc and cuts the error to a fifth.
        Transform objBody = null;
        var temp = attacker.GetComponent<AnimalATKAndDamage>();
        //先求出目标在直线上的点

        if (GameConfige._isPVP)
        {
            // In PvP a missing aim target ends the call with a straight-down direction after
            // logging.
            if (AITacticManager.Instance.AimTarget == null)
            {
                Debug.LogError("桢柯桢柯桢柯桢柯桢柯桢柯桢柯AITacticManager.Instance.AimTarget == null");
                return Vector3.down;
            }
            var targetFatherTrans = AITacticManager.Instance.AimTarget.GetComponent<ATKAndDamage>().GetBodyTrans();
            // A child named Target is the aim point when it exists; otherwise the body transform
            // itself is used.
            var temp2 = targetFatherTrans.Find("Target");
            objBody = temp2 == null ? targetFatherTrans : temp2;
            // Type 10014 skips the ballistic solve. The horizontal speed that covers offsetX in
            // HeMaWeaponFlyTime, divided by the launch speed, becomes the x part of a unit vector,
            // and Acos keeps the angle in 0 to pi so the y part is zero or upward. Example:
            // offsetX 20, fly time 2 and launch speed 20 give x 0.5 and y about 0.87.
            if(temp.GetObjTypeID() == 10014)
            {
                float offsetX = objBody.transform.position.x - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position.x;
                float speedX = offsetX / GameDefines.HeMaWeaponFlyTime;
                float speedStandar = Mathf.Acos(speedX/ gunVelocity);
                return new Vector3(Mathf.Cos(speedStandar), Mathf.Sin(speedStandar), 0);
            }
            else if(temp.GetObjTypeID() == 10019)
            {
                float offsetX = objBody.transform.position.x - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position.x;
                // About 59 draws in 100 (41 to 99) take an offset of -15 to -1, and the rest take
                // 20 to 29; UnityEngine.Random.Range with ints excludes its maximum.
                float standarOffsetX = RandomRange(0, 100) > 40 ? UnityEngine.Random.Range(-15, 0) : UnityEngine.Random.Range(20, 30);
                // The offset times pi/360 is the radian value of half that many degrees, so 20
                // gives 10 degrees. The sign of offsetX flips both the angle and, on the next
                // line, the x part, so the shot heads toward the target's side.
                float standarAttackRotate = standarOffsetX * (offsetX / Mathf.Abs(offsetX)) * Mathf.PI / 360;
                return new Vector3(Mathf.Cos(standarAttackRotate) * (offsetX / Mathf.Abs(offsetX)), Mathf.Sin(standarAttackRotate), 0);
            }
        }
        else
        {
            if (AITacticManager.Instance.AimTarget != null)
            {
                var targetFatherTrans = AITacticManager.Instance.AimTarget.GetComponent<ATKAndDamage>().GetBodyTrans();
                var temp2 = targetFatherTrans.Find("Target");
                objBody = temp2 == null ? targetFatherTrans : temp2;
            }
            else
            {
                objBody = GetTraget(temp);
            }
            
        }
        var bodyTrans = temp.GetBodyTrans();
        var localPosition = bodyTrans.position;
        var line = calculateLinearTrajectory(gunVelocity, localPosition, 0, objBody.position, Vector3.forward);
        // NeedHighAttack is asked only when not sniping. The result is also stored in
        // weapon.isHighAttack below, which GetReboundDir reads to choose its arc.
        bool TargetNeedHighAttack = !isJuji && NeedHighAttack(attacker, AITacticManager.Instance.AimTarget);
        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }
        var hitPoint = calculateNoneLinearTrajectory(gunVelocity, localPosition, 0, objBody.position, Vector3.forward, line, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, TargetNeedHighAttack);

        // With no solution the shot falls back to a side root 10 units up. In PvP the client aims
        // at the right root and the other end aims at the left root; outside PvP it is always the
        // left root.
        if (hitPoint == Vector3.zero)
        {
            if (GameConfige._isPVP)
            {
                hitPoint = GameConfige._isClient ? GameManager.Instance._rightRoot.transform.position : GameManager.Instance._leftRoot.transform.position;
            }
            else
            {
                hitPoint = GameManager.Instance._leftRoot.transform.position;
            }  
            hitPoint.y += 10f;
        }

        Vector3 dir = hitPoint - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;
        Vector3 attackSpeed = dir.normalized;
        weapon.isHighAttack = TargetNeedHighAttack;

        // 增加AI弹道偏差系数
        float fSignOffset = 1;
        if (GameConfige._isPVP)
        {
            // A random fraction from 0 to 0.99999 picks a value between _AI_放水力度_2 and _AI_放水力度_1,
            // which is then scaled by the share of IQ missing. With AI_IQ_Finial 80, the offset is
            // a fifth of the drawn value.
            fSignOffset = (RandomRange(0, 100000) * 1f / 100000 * (GameDefines._AI_放水力度_1 - GameDefines._AI_放水力度_2) + GameDefines._AI_放水力度_2) * (100 - GameConfige.AI_IQ_Finial) / 100;  // 产生X度以内的偏差
            if (isJuji)
                fSignOffset *= 0.2f;
        }
        else
        {
            // Outside PvP the IQ is the player's stage IQ, raised to at least the stage table's
            // minimum.
            int leastAIIQ = TableStage.Instance.GetData(GameConfige.stageID).min_AI_IQ;
            int AIIQ = Mathf.Max(leastAIIQ, PlayerData.Instance.Stage_AI_IQ);
            fSignOffset = (RandomRange(0, 100000) * 1f / 100000 * (GameDefines._AI_放水力度_1 - GameDefines._AI_放水力度_2) + GameDefines._AI_放水力度_2) * (100 - AIIQ) / 100;  // 产生X度以内的偏差
            if (isJuji)
                fSignOffset *= 0.2f;
        }

        // Quaternion.Euler takes degrees, so the offset turns the unit direction about z by that
        // many degrees.
        return Quaternion.Euler(0.0f, 0.0f, fSignOffset) * attackSpeed;
    }
    public static Vector3 GetAttackDir(Weapon weapon, Transform attacker, Transform target, bool needHighAttack = false)
    {
        //求速度方向
        float gunVelocity = weapon.GetComponent<Weapon>().velocityCOE;
        //子弹初始位置
        Vector3 gunPosition = attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;

        //先求出目标在直线上的点
        Vector3 lineHitPoint = calculateLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward);

        // Uses the same solve as GetReboundDir with the arc chosen by needHighAttack, but with no
        // fallback: Vector3.zero comes back when the target cannot be reached, and callers can
        // test for that.
        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }

        Vector3 hitPoint = calculateNoneLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward, lineHitPoint, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, needHighAttack);

        if (hitPoint == Vector3.zero)
        {

            return Vector3.zero;
        }

        Vector3 dir = hitPoint - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;

        return dir.normalized;
    }

    private static bool NeedHighAttack(Transform attacker, GameObject Target)
    {
        // Decides whether to lob over blockers. Only an AI at IQ 60 or more does so, and a forced
        // flag on AITacticManager returns true at once. Otherwise only attacker types 10007,
        // 10003, 10008 and 10025 firing at an animal target are checked.
        if(GameConfige.AI_IQ_Finial < 60f)
        {
            return false;
        }
        if(SystemBasis<AITacticManager>.Instance.bForceHighAttack == true)
        {
            return true;
        }
        int typeID = attacker.GetComponent<ATKAndDamage>().GetObjTypeID();
        if(typeID == 10007 ||  typeID == 10003 || typeID == 10008 || typeID == 10025)
        {
            if(!Target || !Target.GetComponent<AnimalATKAndDamage>())
            {
                return false;
            }
            // The tree id read is the one for the target's side: the right side's, unless the
            // target is in the left list.
            bool isLeft = GameManager.Instance._leftList.Contains(Target);
            int enemyTreeID = PlayerData.Instance.GetRightTreeID();
            if (isLeft)
                enemyTreeID = PlayerData.Instance.GetLeftTreeID();
            // Positions above 100 are folded back by 100 so both sides share the same slot
            // numbers; IsAniAlive does the same.
            int posID = Target.GetComponent<ObjIndex>().posID;
            if (posID > 100)
            {
                posID -= 100;
            }
            // For each tree, a target in a given slot is lobbed at while a certain other slot on
            // its side holds a living animal. For example, on tree 2 a target in slot 12 gets the
            // high arc while slot 2 or slot 1 is alive.
            if (enemyTreeID == 1)//隼
            {
                if (posID == 1)//主帅
                {
                    if(IsAniAlive(12, isLeft) || IsAniAlive(12, isLeft))
                    {
                        return true;
                    }
                } else if(posID == 2)//副帅
                {
                    if (IsAniAlive(12,isLeft) || IsAniAlive(9, isLeft))
                    {
                        return true;
                    }
                } else if(posID == 5)//斥候
                {
                    if (IsAniAlive(12, isLeft))
                    {
                        return true;
                    }
                } else if(posID == 9)//炮兵
                {
                    if (IsAniAlive(8, isLeft))
                    {
                        return true;
                    }
                }
            }
            else if (enemyTreeID == 2)//鹏
            {
                if (posID == 12)//主帅
                {
                    if (IsAniAlive(2, isLeft) || IsAniAlive(1, isLeft))
                    {
                        return true;
                    }
                }
                else if (posID == 5)//副帅
                {
                    if (IsAniAlive(1, isLeft))
                    {
                        return true;
                    }
                }
                else if (posID == 1)//斥候
                {
                    if (IsAniAlive(2, isLeft))
                    {
                        return true;
                    }
                }
            }
            else if (enemyTreeID == 3)//枭
            {
                if (posID == 1)//主帅
                {
                    if (IsAniAlive(5, isLeft))
                    {
                        return true;
                    }
                }
                else if (posID == 2)//副帅
                {
                    if (IsAniAlive(5, isLeft))
                    {
                        return true;
                    }
                }
                else if (posID == 12)//斥候
                {
                    if (IsAniAlive(5, isLeft))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    private static bool IsAniAlive(int posID, bool isLeft)
    {
        // Looks on the given side for the first animal whose folded slot matches and reports
        // whether its Hp is above 0; an empty slot counts as not alive.
        List<GameObject> ListCreature = GameManager.Instance._leftAnimalList;
        if (!isLeft)
            ListCreature = GameManager.Instance._rightAnimalList;
        foreach ( var Creature in ListCreature)
        {
            int creaturePosID = Creature.GetComponent<ObjIndex>().posID;
            if (creaturePosID > 100)
            {
                creaturePosID -= 100;
            }
            if (creaturePosID == posID)
            {
                return Creature.GetComponent<ATKAndDamage>().Hp > 0;
            }
        }
        return false;
    }
    /// <summary>
    /// 朝飞机飞行的正方向瞄准，子弹速度小于飞机速度，求出目标点
    /// </summary>
    /// <param name="gunVelocity">枪速度</param>
    /// <param name="gunPosition">枪位置</param>
    /// <param name="aircraftVelocity">飞机速度</param>
    /// <param name="aircraftPosition">飞机位置</param>
    /// <param name="aircraftDirection">飞机方向</param>
    /// <returns>命中目标点</returns>
    private static Vector3 calculateLinearTrajectory(float gunVelocity, Vector3 gunPosition, float aircraftVelocity, Vector3 aircraftPosition, Vector3 aircraftDirection)
    {
        // Starts at zero, which callers read as no solution. Every caller in this class passes
        // speed 0, so they get the target position back.
        Vector3 hitPoint = Vector3.zero;
        //飞机速度为0
        if (aircraftVelocity != 0)
        {
            //飞机位置和枪位置坐标差，即是飞机到枪距离
            Vector3 distanceR = gunPosition - aircraftPosition;
            //向量 飞机指向屏幕的方向  与  飞机到枪的矢量角度
            float theta = Vector3.Angle(distanceR, aircraftDirection) * Mathf.PI / 180.0f; // Mathf.acos返回的是弧度
            //飞机到枪距离 弧度角矢量长度
            float fDisR = distanceR.magnitude;

            // Solves for the distance l the target travels along its direction before the bullet
            // meets it. With d the target-to-gun distance and theta the angle between them, the
            // law of cosines gives (1 - (vg/va)^2) l^2 - 2 d cos(theta) l + d^2 = 0.
            float a = 1 - Mathf.Pow((gunVelocity / aircraftVelocity), 2);
            float b = -2 * fDisR * Mathf.Cos(theta);
            float c = fDisR * fDisR;

            float fDisTest = (float)(Mathf.Pow((float)b, 2) - 4 * a * c);

            if (fDisTest < 0) // 无解的情况，说明飞机完全走出的战场（飞机速度太快了）
            {
                return Vector3.zero;
            }

            //子弹长度=(-b+/- (b方-4ac)的开平方根)/(2a)
            float l1 = (float)((-b + Mathf.Sqrt((float)(Mathf.Pow((float)b, 2) - 4 * a * c))) / (2 * a));
            float l2 = (float)((-b - Mathf.Sqrt((float)(Mathf.Pow((float)b, 2) - 4 * a * c))) / (2 * a));

            if (l1 < l2)    //损失精度
                l1 = l2;    //选一个大的

            hitPoint = aircraftPosition + aircraftDirection * l1;
        }
        else
        {
            hitPoint = aircraftPosition; //飞机速度为0，子弹指向飞机位置处
        }
        return hitPoint;
    }


    private static Vector2 formulaProjectile(float X, float Y, float V, float G, bool needHighAttack)
    {
        // Returns the launch angle in radians (x) and the flight time (y) for a target X ahead and
        // Y up, at launch speed V and vertical acceleration G; Vector2.zero means no angle reaches
        // it.
        if (G == 0) //重力G等于0，简单计算
        {
            // Without gravity the path is straight: the angle is atan(Y/X), and the time is the
            // straight distance Y/sin(angle) divided by V.
            float fangle = Mathf.Atan(Y / X);
            float fclock = Y / Mathf.Sin(fangle) / V;
            return new Vector2(fangle, fclock);
        }
        // This is the discriminant of the launch-angle formula; with G negative it equals V^4 -
        // g(g X^2 + 2 Y V^2) for g = -G. Example: V 10, G -10, X 5 and Y 0 give 10000 - 2500 =
        // 7500.
        float test = Mathf.Pow(V, 4) - G * (G * X * X - 2 * Y * V * V); //带入下面公示计算，如果小于0无解
        if (test < 0)
            return Vector2.zero;

        // The two roots are the low and high arcs. In the example they are atan((-100 + 86.6) /
        // -50), about 15 degrees, and atan((-100 - 86.6) / -50), about 75 degrees.
        float angle1 = Mathf.Atan((-(V * V) + Mathf.Sqrt(test)) / (G * X));
        float angle2 = Mathf.Atan((-(V * V) - Mathf.Sqrt(test)) / (G * X));

        // Outside moon mode the low arc is used unless needHighAttack is set; in moon mode the
        // larger angle is always taken.
        if (!GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            if (!needHighAttack)
            {
                if (angle1 > angle2) //选一个小的，这个小的就是子弹速度方向
                {
                    angle1 = angle2;
                }
            }
            else
            {
                if (angle1 < angle2) //高击，角度更大
                {
                    angle1 = angle2;
                }
            }
        }
        else
        {
            if (angle1 < angle2) //高击，角度更大
            {
                angle1 = angle2;
            }
        }

        //求出击中的时间
        //X=V*cosA*T
        float clock = X / (V * Mathf.Cos(angle1));
        // The time comes from the horizontal motion X = V cos(A) t; in the example the low arc
        // gives 5 / (10 cos 15 degrees), about 0.52.
        return new Vector2(angle1, clock);
    }
    /// <summary>
    /// 有一个匀速直线运动的物体，已知初始点坐标，该物体的方向，物体速度，求T时刻该物体所在坐标，
    /// 当3点共线时，发现那个2个点到第3个点距离随着移动越来越远，该方法是为了防止这种情况发生
    /// </summary>
    private static Vector3 formulaTarget(float VT, Vector3 PT, Vector3 DT, float TT)
    {
        // Straight-line motion: the start PT plus the direction DT times the distance VT*TT. DT is
        // used as given, so its length scales the distance.
        return PT + (DT * (VT * TT));
    }
    /// <summary>
    /// 简易抛物线，遍历得到合适角度（子弹与直线物体方向的角度）
    /// </summary>
    /// <param name="gunVelocity">枪速度</param>
    /// <param name="gunPosition">枪子弹产生点位置</param>
    /// <param name="aircraftVelocity">飞机（目标自身）速度</param>
    /// <param name="aircraftPosition">飞机位置</param>
    /// <param name="aircraftDirection">飞机方向（假设到达点最近的点）</param>
    /// <param name="hitPoint">飞机飞行方向上的命中点，命中线上，又在假设目标点左右的点</param>
    private static Vector3 calculateNoneLinearTrajectory(float gunVelocity, Vector3 gunPosition, float aircraftVelocity, Vector3 aircraftPosition, Vector3 aircraftDirection, Vector3 hitPoint, float G, float accuracy, float diff, bool needHighAttack)
    {
        if (hitPoint == Vector3.zero) // 没碰到目标点
            return Vector3.zero;

        //3D视点转2D (方向) 默认朝上(0,1,0)视角， 物体指向屏幕前方，势必将朝上的角度向前方偏移

        Vector3 tempForward = new Vector3(hitPoint.x, gunPosition.y, hitPoint.z) - gunPosition;  //z相同的规则下x轴越接近，就认为角度越小
        // tempForward is the horizontal offset from the gun to the aim point, and rotating it onto
        // +z turns the problem into 2D, with z the distance ahead and y the height. In the 2D
        // battle plane with equal z values it is just the x offset, so a target on either side
        // gives a positive distanceZ.
        Quaternion quaternion = Quaternion.FromToRotation(tempForward, Vector3.forward);//A的世界坐标朝向可以借助B到C的单位方向向量得来

        Vector3 quaternion_hitPoint = quaternion * (hitPoint - gunPosition);
        float GunVelocity = gunVelocity;

        float distanceY = quaternion_hitPoint.y;
        float distanceZ = quaternion_hitPoint.z;
        Vector2 vector2 = formulaProjectile(distanceZ, distanceY, GunVelocity, G, needHighAttack);
        if (Vector3.zero == (Vector3)vector2)
            return Vector3.zero;
        float TargetVelocity = aircraftVelocity;
        Vector3 TargetPosition = aircraftPosition;
        Vector3 TargetDirection = aircraftDirection;
        float calactTime = vector2.y;
        // The target's position after the flight time; with speed 0 it stays at aircraftPosition.
        Vector3 targetPosition_T = formulaTarget(TargetVelocity, TargetPosition, TargetDirection, calactTime);//方向运动线的目标假设点

        // With speed 0, as every caller here passes, this distance is 0 on the first call because
        // hitPoint is the target position, so the first call returns a result whenever accuracy is
        // positive.
        Vector3 distancePoint = targetPosition_T - hitPoint;   //假设点到理论点距离
        float fDis = distancePoint.magnitude;

        // diff is the previous step's miss distance (Infinity on the first call), so a step that
        // misses by more than the last one gives up.
        if (fDis > diff)
        {
            return Vector3.zero;    //方向错误
        }
        else if (fDis < accuracy) //距离小于精度，返回结果
        {
            //2D方向逆推回3D （方向）
            quaternion = Quaternion.Inverse(quaternion);

            // Rebuilds a point on the launch line at the same horizontal distance, at height
            // tan(angle) times distanceZ, then rotates it back to world space and adds the gun
            // position. Its direction from the gun is the launch direction, which callers
            // normalise.
            float Y1 = Mathf.Tan(vector2.x) * distanceZ;
            return quaternion * new Vector3(0, Y1, distanceZ) + gunPosition;
        }
        else
        {
            // Otherwise it aims again at where the target will be after this flight time, passing
            // the miss as the new limit.
            return calculateNoneLinearTrajectory(gunVelocity, gunPosition, aircraftVelocity, aircraftPosition, aircraftDirection, targetPosition_T, G, accuracy, fDis, needHighAttack);
        }
    }

    #region 表格解析：把表格单元格的文字转成字段类型
    // Lists are split by ',', rows by ';', and whole groups by '|'. An empty cell gives an empty value.

    static string[] SplitCell(string str, char separator)
    {
        // A null or empty cell gives no items. Otherwise the cell is trimmed and split with empty
        // pieces dropped, so "1,,2," gives two items.
        if (string.IsNullOrEmpty(str))
        {
            return new string[0];
        }
        return str.Trim().Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
    }

    public static float ParseFloat(string str)
    {
        // InvariantCulture makes '.' the decimal mark whatever the device's language, so "1.5"
        // reads as 1.5; surrounding spaces are trimmed.
        return float.Parse(str.Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static UInt32[] GetArticle_Uint(string str)
    {
        // Each item is trimmed before parsing, and a piece that is not a number makes Parse throw.
        return SplitCell(str, ',').Select(s => UInt32.Parse(s.Trim())).ToArray();
    }

    public static int[] GetArticle_Int(string str)
    {
        return SplitCell(str, ',').Select(s => int.Parse(s.Trim())).ToArray();
    }

    public static float[] GetArticle_Float(string str)
    {
        return SplitCell(str, ',').Select(ParseFloat).ToArray();
    }

    public static string[] GetArticle_String(string str)
    {
        return SplitCell(str, ',').Select(s => s.Trim()).ToArray();
    }

    public static List<int> GetList_Int(string str)
    {
        return GetArticle_Int(str).ToList();
    }

    /// <summary>
    /// Rows are split on ';' and each row on ',': "1,2;3" gives [1,2] and [3].
    /// </summary>
    public static List<int[]> GetArticle_Int_List(string str)
    {
        return SplitCell(str, ';').Select(GetArticle_Int).ToList();
    }

    public static List<float[]> GetArticle_Float_List(string str)
    {
        return SplitCell(str, ';').Select(GetArticle_Float).ToList();
    }

    /// <summary>
    /// Rows split by ';', columns by ','. A short row leaves its last cells at the default.
    /// </summary>
    static T[,] GetArticle_v2<T>(string str, Func<string, T> parse)
    {
        // The result has one row per ';' piece and as many columns as the longest row: "1,2;3"
        // gives {{1,2},{3,0}}.
        string[][] rows = SplitCell(str, ';').Select(r => SplitCell(r, ',')).ToArray();
        int cols = rows.Length == 0 ? 0 : rows.Max(r => r.Length);
        T[,] result = new T[rows.Length, cols];
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows[i].Length; j++)
            {
                result[i, j] = parse(rows[i][j].Trim());
            }
        }
        return result;
    }

    public static UInt32[,] GetArticle_Uint_v2(string str)
    {
        return GetArticle_v2(str, UInt32.Parse);
    }

    public static int[,] GetArticle_Int_v2(string str)
    {
        return GetArticle_v2(str, int.Parse);
    }

    public static string[,] GetStringFiveDimensional(string str)
    {
        // Cells are kept as text, so the gaps in short rows are left null.
        return GetArticle_v2(str, s => s);
    }

    /// <summary>
    /// "key,value;key,value"
    /// </summary>
    public static Dictionary<string, string> GetNewbee_GuidanceTriggers(string str)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (string pair in SplitCell(str, ';'))
        {
            // Only the first comma splits, so the value may hold commas: "a,b,c" maps a to "b,c".
            // A pair with no comma, or with nothing before it, is dropped, and a repeated key
            // keeps the last value.
            int i = pair.IndexOf(',');
            if (i > 0)
            {
                dic[pair.Substring(0, i).Trim()] = pair.Substring(i + 1).Trim();
            }
        }
        return dic;
    }

    public static List<Dictionary<string, string>> GetList_Dic_StringType(string str)
    {
        // Groups are split on '|', and each group is read as key,value pairs.
        return SplitCell(str, '|').Select(GetNewbee_GuidanceTriggers).ToList();
    }

    public static Dictionary<int, int> GetDic_IntType(string str)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        // Each row needs at least two numbers: the first is the key and the second the value.
        // Later numbers are ignored, and a repeated key keeps the last value.
        foreach (int[] pair in GetArticle_Int_List(str))
        {
            dic[pair[0]] = pair[1];
        }
        return dic;
    }

    public static SortedDictionary<int, int> GetDicSorted_IntType(string str)
    {
        // Holds the same pairs, enumerated in key order.
        return new SortedDictionary<int, int>(GetDic_IntType(str));
    }

    public static Vector2 GetVector2(string str)
    {
        float[] v = GetArticle_Float(str);
        // Fewer than two numbers give Vector2.zero, and extra numbers are ignored.
        return v.Length < 2 ? Vector2.zero : new Vector2(v[0], v[1]);
    }

    public static List<Vector2> GetVector2List(string str)
    {
        return SplitCell(str, ';').Select(GetVector2).ToList();
    }

    public static List<List<Vector2>> GetVector2ListList(string str)
    {
        return SplitCell(str, '|').Select(GetVector2List).ToList();
    }

    public static Vector3 GetVector3(string str)
    {
        float[] v = GetArticle_Float(str);
        // Fewer than three numbers give Vector3.zero, and extra numbers are ignored.
        return v.Length < 3 ? Vector3.zero : new Vector3(v[0], v[1], v[2]);
    }

    public static Vector3[] GetVector3Array(string str)
    {
        return SplitCell(str, ';').Select(GetVector3).ToArray();
    }

    /// <summary>
    /// The stored tables are enciphered; this build reads only the plain local tables.
    /// </summary>
    public static string RYFastDecryptCaesar(ref string str)
    {
        // Every call throws NotSupportedException, so no string is returned and the ref argument
        // is left unchanged.
        throw new NotSupportedException("Enciphered tables are not decoded in this build; use the local tables.");
    }

    #endregion

    #region 时间

    public static long ServerToLocalTimeDelta;

    public static long GetTimeBeforeNextDay()
    {
        return GetTimeBeforeNestDay();
    }

    static string Clock(int seconds, bool withHours)
    {
        // Negative seconds show as zero. Hours are not wrapped, and without hours neither are
        // minutes: 3725 gives "01:02:05" or "62:05".
        seconds = Math.Max(0, seconds);
        if (withHours)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>hh:mm:ss</summary>
    public static string GetTime(int seconds)
    {
        return Clock(seconds, true);
    }

    public static string GetTime01(int seconds)
    {
        return Clock(seconds, true);
    }

    /// <summary>mm:ss</summary>
    public static string GetTime02(int seconds)
    {
        return Clock(seconds, false);
    }

    /// <summary>
    /// How long ago: days, hours or minutes, the largest unit that is not zero.
    /// </summary>
    public static string GetTime04(int seconds)
    {
        // 90000 gives "1d" and 7200 gives "2h"; anything under a minute still shows "1m".
        seconds = Math.Max(0, seconds);
        if (seconds >= 86400)
        {
            return string.Format("{0}d", seconds / 86400);
        }
        if (seconds >= 3600)
        {
            return string.Format("{0}h", seconds / 3600);
        }
        return string.Format("{0}m", Math.Max(1, seconds / 60));
    }

    public static string GetTime05(int seconds)
    {
        return Clock(seconds, false);
    }

    public static string GetTime08(int seconds)
    {
        return Clock(seconds, true);
    }

    public static string GetTime09(int seconds)
    {
        return Clock(seconds, true);
    }

    /// <summary>
    /// Days as "Nd " before hh:mm:ss once the time spans a day.
    /// </summary>
    public static string GetTime10(int seconds)
    {
        seconds = Math.Max(0, seconds);
        // 90061 gives "1d 01:01:01"; below a day the text is plain hh:mm:ss.
        return seconds >= 86400 ? string.Format("{0}d {1}", seconds / 86400, Clock(seconds % 86400, true)) : Clock(seconds, true);
    }

    /// <summary>"Nd Nh", or "Nh Nm" under a day.</summary>
    public static string GetTimeSimple(int seconds)
    {
        seconds = Math.Max(0, seconds);
        if (seconds >= 86400)
        {
            // 90061 gives "1d 1h", and 3725 gives "1h 2m".
            return string.Format("{0}d {1}h", seconds / 86400, seconds / 3600 % 24);
        }
        return string.Format("{0}h {1}m", seconds / 3600, seconds / 60 % 60);
    }

    /// <summary>hh:mm</summary>
    public static string GetTimeSimple01(int seconds)
    {
        seconds = Math.Max(0, seconds);
        // Seconds are dropped and hours are not wrapped: 3725 gives "01:02", and 90000 gives
        // "25:00".
        return string.Format("{0:D2}:{1:D2}", seconds / 3600, seconds / 60 % 60);
    }

    /// <summary>
    /// Seconds until the end date (UTC midnight) of the chameleon event, 0 once it is over.
    /// </summary>
    public static int GetChameleonEventRestTime()
    {
        // ChameleonEventEndTime holds the year, month and day. The difference is clamped to 0 to
        // int.MaxValue before the cast, so a past end gives 0 and a far one cannot overflow.
        DateTime end = new DateTime(GameDefines.ChameleonEventEndTime[0], GameDefines.ChameleonEventEndTime[1], GameDefines.ChameleonEventEndTime[2], 0, 0, 0, DateTimeKind.Utc);
        return (int)Math.Max(0, Math.Min(int.MaxValue, (end - GetCurrentDateTime()).TotalSeconds));
    }

    //春节活动从开始日起持续的天数
    public const int SpringEventDays = 15;

    /// <summary>
    /// Seconds left of the spring event, 0 before its start day and after its last day.
    /// </summary>
    public static int GetSpringEventRestTime()
    {
        // The start is midnight of SpringEventActiveTime's year, month and day, and the event ends
        // SpringEventDays later. Two and a half days after the start, 12.5 days remain, which is
        // 1,080,000 seconds.
        DateTime begin = new DateTime(GameDefines.SpringEventActiveTime[0], GameDefines.SpringEventActiveTime[1], GameDefines.SpringEventActiveTime[2]);
        DateTime now = GetCurrentDateTime();
        if (now < begin)
        {
            return 0;
        }
        return (int)Math.Max(0, Math.Min(int.MaxValue, (begin.AddDays(SpringEventDays) - now).TotalSeconds));
    }

    #endregion

    #region 货币

    // A shortfall shows the game's own message: a float word for coins, the tip panel's lack window for premium
    // diamonds and bananas (the windows that Action5000 hides once a purchase arrives).
    public static bool MoneyEnough(int price)
    {
        if (PlayerData.Instance.Money >= price) return true;
        FloatWord.text = GetLanguageStr(20036);
        return false;
    }

    public static bool DiamondEnough(int price)
    {
        // Only compares; no message is shown, unlike the money, premium diamond and banana checks.
        return PlayerData.Instance.Diamond >= price;
    }

    public static bool RMBDiamondEnough(int price)
    {
        if ((int)PlayerData.Instance.RmbDiamond >= price) return true;
        // bPurchaseAbB chooses which of the two lack windows opens.
        UI_Tips tips = SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>();
        (GameConfige.bPurchaseAbB ? tips.tRmbDiamondLackB : tips.tRmbDiamondLackA).gameObject.SetActive(true);
        return false;
    }

    public static bool LolipopEnough(int price)
    {
        // Only compares, with no message, after truncating the stored amount to int.
        return (int)PlayerData.Instance.Lolipop >= price;
    }

    public static bool SeedEoungh(int price)
    {
        if ((int)PlayerData.Instance.Seed >= price) return true;
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().tBananaLack.gameObject.SetActive(true);
        return false;
    }

    #endregion

    #region 单位等级与战力

    /// <summary>
    /// Level points that a unit's quality adds (Quality_Level_Add_Arr; heroes above _infiniteID use
    /// the hero row).
    /// </summary>
    public static int GetQualityLevelAdd(int id, bool isAnimal)
    {
        // A missing table row counts as quality 1. The quality is clamped into the array, so
        // quality 0 uses the first entry and a quality above the array length uses the last.
        int quality = 1;
        if (isAnimal)
        {
            var data = TableAnimals.Instance.GetData(id);
            quality = data != null ? data.quality : 1;
        }
        else
        {
            var data = TableBoards.Instance.GetData(id);
            quality = data != null ? data.quality : 1;
        }
        int[] arr = isAnimal && id > GameDefines._infiniteID ? GameDefines.Quality_Level_Add_Arr_Hero : GameDefines.Quality_Level_Add_Arr;
        return arr[Mathf.Clamp(quality, 1, arr.Length) - 1];
    }

    /// <summary>
    /// The percentage a unit of that level gains over its base values: TableUnityPower's value for
    /// its level plus its quality points (past the table's last row, that row), 0 when the table is empty.
    /// </summary>
    public static float GetObjLevelValue(int id, int level, bool isAnimal = true)
    {
        // The quality points are added to the level, which is then clamped to 1 through
        // TableUnityPower's row count (at least 1) and used as a key. With 30 rows, level 40 looks
        // up row 30, and a missing key gives 0.
        int pointLevel = Mathf.Clamp(level + GetQualityLevelAdd(id, isAnimal), 1, Mathf.Max(1, TableUnityPower.Instance.Count));
        DataUnityPower data;
        return TableUnityPower.Instance.GetMap().TryGetValue((uint)pointLevel, out data) ? data.value : 0f;
    }

    //单位的基础战力
    public const int UnitBasePower = 10;

    /// <summary>
    /// A unit's power: the base power raised by its level percentage. AI units (Util.GetAIFormationLevels)
    /// carry their levels like the player's, so they count the same way.
    /// </summary>
    public static int GetObjPower(int id, int level, bool isAnimal, bool isAI)
    {
        // The base of 10 is raised by the percentage and rounded up: a value of 25 gives
        // ceil(12.5) = 13, and a value of 0 gives 10.
        return Mathf.CeilToInt(UnitBasePower * (1f + GetObjLevelValue(id, level, isAnimal) * 0.01f));
    }

    #endregion

    #region 阵容

    /// <summary>
    /// A formation as JSON: its public fields by name, the slot dictionaries keyed by position.
    /// </summary>
    public static string GetFormationToJson(FormationData formation)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(formation);
    }

    /// <summary>
    /// The formation a JSON string holds; an empty string gives an empty formation.
    /// </summary>
    public static FormationData GetJosnToFormationData(string json)
    {
        // A null string also gives an empty formation; any other text goes to Newtonsoft, which
        // throws on malformed JSON.
        return string.IsNullOrEmpty(json) ? new FormationData() : Newtonsoft.Json.JsonConvert.DeserializeObject<FormationData>(json);
    }

    /// <summary>
    /// These slot numbers are the positions that GetAIObjLevelUpRate scores: six animal slots and
    /// five board slots, filled in this order.
    /// </summary>
    static readonly int[] ActorSlots = new int[] { 1, 2, 5, 8, 9, 12 };
    static readonly int[] BoardSlots = new int[] { 3, 7, 14, 11, 16 };

    /// <summary>
    /// A formation of level-1 units: the animal types on the six animal slots and the board types
    /// on the five board slots, in the given order (extra types are left out).
    /// </summary>
    public static FormationData MakeFormation(int formationID, IList<int> actorTypes, IList<int> boardTypes, string keyPrefix)
    {
        FormationData data = new FormationData();
        data.formationID = formationID;
        for (int i = 0; i < ActorSlots.Length && i < actorTypes.Count; i++)
        {
            // KeyIDs are the prefix, then a or b, then the index. With prefix "random", the first
            // animal is "random-a0" on slot 1 and the first board is "random-b0" on slot 3. Fewer
            // types than slots leave the remaining slots empty.
            data.actorsDic[ActorSlots[i]] = new NewActorData { KeyID = keyPrefix + "-a" + i, TypeID = actorTypes[i], PosID = ActorSlots[i], Level = 1 };
        }
        for (int i = 0; i < BoardSlots.Length && i < boardTypes.Count; i++)
        {
            data.boardsDic[BoardSlots[i]] = new NewBoardData { KeyID = keyPrefix + "-b" + i, TypeID = boardTypes[i], PosID = BoardSlots[i], Level = 1 };
        }
        return data;
    }

    static FormationData RandomFormation(List<int> actorTypes, List<int> boardTypes, int formationID)
    {
        // The callers pass fresh lists made by ToList, so PlayerData's own collections are never
        // handed to Shuffle.
        Shuffle(1f, ref actorTypes);
        Shuffle(1f, ref boardTypes);
        return MakeFormation(formationID, actorTypes, boardTypes, "random");
    }

    /// <summary>
    /// A random formation of the player's own unit types for the random battle, kept and sent.
    /// </summary>
    public static void RandomPlayerFormation()
    {
        PlayerData pd = PlayerData.Instance;
        // RandomRange(1, 4) gives layout 1, 2 or 3, matching the three layouts in
        // GetAIObjLevelUpRate. The JSON is stored in RandomFormationStr before it is sent.
        FormationData data = RandomFormation(pd._newActorDic.Keys.ToList(), pd._newBoardDic.Keys.ToList(), RandomRange(1, 4));
        pd.RandomFormationStr = GetFormationToJson(data);
        NetManager.Instance.ChangeRandomFormation(pd.RandomFormationStr, 1);
    }

    /// <summary>
    /// A random formation of the practice mode's lent units, kept and sent.
    /// </summary>
    public static void RandomPlayerFormationWithinPraticeMode()
    {
        PlayerData pd = PlayerData.Instance;
        FormationData data = RandomFormation(pd._actorListPriticeMode.Select(a => a.typeID).ToList(), pd._boardListPriticeMode.Select(b => b.typeID).ToList(), RandomRange(1, 4));
        pd.RandomFormationStrPratice = GetFormationToJson(data);
        // Works like RandomPlayerFormation, but stores the practice string and sends 2 instead of
        // 1.
        NetManager.Instance.ChangeRandomFormation(pd.RandomFormationStrPratice, 2);
    }

    /// <summary>
    /// An AI formation for the score: a random PvP AI row that fits it, else the default one.
    /// </summary>
    public static string RandomAIFormation(int score)
    {
        List<int> ids = TablePVPAI.Instance.GetScoreTypeList(score);
        if (ids.Count > 0)
        {
            // RandomRange(0, Count) can return any index of the list.
            DataPvPAI data = TablePVPAI.Instance.GetData(ids[RandomRange(0, ids.Count)]);
            if (data != null && !string.IsNullOrEmpty(data.formation))
            {
                return data.formation;
            }
        }
        // An empty list of fitting rows, a missing row or an empty formation string all fall back
        // to the first default formation.
        return PlayerData.Instance.GetDefualtFormationStr()[0];
    }

    /// <summary>
    /// Starts a ladder challenge against a stored guard formation, played by the AI: a new challenge uses a ticket, and the
    /// server makes the battle's result id (ChallengeManager.ChallengeId, the battle's key).
    /// </summary>
    public static void LoadLeagueChallenge(string formation, int userID, int level, string name, string province, int score, string icon, int headframeID, int toprank, int grade, int rank)
    {
        ChallengeService service = new ChallengeService();
        // A ticket is spent only when ChallengeManager.isReduceTickets is set; CreateBattleResult
        // gets 1 when isWatch is set and 0 otherwise.
        if (ChallengeManager.Instance.isReduceTickets)
        {
            service.UseTicket(userID);
        }
        service.CreateBattleResult(userID, ChallengeManager.Instance.isWatch ? 1 : 0);
        // The battle flags are set before the scene loads: a PvP rank battle, not a replay, with
        // the AI on the left side and this device as the client.
        GameConfige._isPVP = true;
        GameConfige.isReplay = false;
        GameConfige._isPlayWithAI = true;
        GameConfige._isPlayWithAIAtLeft = true;
        GameConfige._isClient = true;
        GameConfige._gameType = GameType.Rank;
        PlayerData.Instance.SetEnemyInfo(formation);
        PlayerData.Instance.enemyName = name;
        PlayerData.Instance.enemyLevel = level;
        PlayerData.Instance.enemyGrade = grade;
        new BattleScene(name, province, score, icon, userID, headframeID, toprank, grade, level).Load();
    }

    #endregion

    #region 其它

    /// <summary>
    /// A whole number from min up to, but not including, max.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        // Unity's integer Range excludes max, so RandomRange(1, 4) gives 1, 2 or 3; when max
        // equals min it returns min.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A whole number from 0 up to, but not including, max (an index into a list of max items).
    /// </summary>
    public static int RandomRange(int max)
    {
        return UnityEngine.Random.Range(0, max);
    }

    public static string ConcatString(params object[] args)
    {
        // sb is a StringBuilder shared by all calls and created on first use. Clearing Length
        // reuses its buffer, and each call returns its own string.
        if (sb == null)
        {
            sb = new System.Text.StringBuilder();
        }
        sb.Length = 0;
        foreach (object o in args)
        {
            // Each argument is appended as its text form, and a null argument adds nothing.
            sb.Append(o);
        }
        return sb.ToString();
    }

    public static string GetGameVersion()
    {
        return ConcatString(VersionInfo.kMajorVersion, ".", VersionInfo.kMinorVersion, ".", VersionInfo.kModVersion);
    }

    public static string GetLocalisedLanguageStr(int id)
    {
        return GetLanguageStr(id);
    }

    public static string GetFullPath(Transform t)
    {
        // Walks up to the root, giving "Canvas/Panel/Button" for a button two levels down.
        string path = t.name;
        while (t.parent != null)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// The angle (in x) that turns an object at from towards target in the 2D plane.
    /// </summary>
    public static Vector3 GetLookAtEuler(Transform from, Vector3 target)
    {
        Vector3 dir = target - from.position;
        // Atan2 gives the angle from +x in degrees: a target straight above gives 90 and one
        // straight left gives 180. The angle is returned in x.
        return new Vector3(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, 0f, 0f);
    }

    /// <summary>
    /// Puts child under parent at the parent's origin; resetScale also sets its scale to one.
    /// </summary>
    public static void ReturnToZero(GameObject child, GameObject parent, bool resetScale)
    {
        // Setting parent keeps the world position, so the local position, rotation and,
        // optionally, scale are reset afterwards. Only the child's own layer is copied, not its
        // children's.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        if (resetScale)
        {
            child.transform.localScale = Vector3.one;
        }
        child.layer = parent.layer;
    }

    public static void SetAniamlFaceIcon(UISprite sprite, string icon)
    {
        sprite.spriteName = icon;
    }

    public static string GetRandomString(int length, bool alphabets = true, bool numbers = true, bool marks = false, bool allowNoneAll = true)
    {
        // The pool holds letters, digits and '-' '_' as chosen; characters are picked with
        // replacement, so they can repeat.
        string chars = (alphabets ? "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz" : "") + (numbers ? "0123456789" : "") + (marks ? "-_" : "");
        // With an empty pool this throws unless allowNoneAll is set, in which case it returns an
        // empty string; a length of 0 or less also gives an empty string.
        if (chars == string.Empty)
        {
            if (!allowNoneAll)
            {
                throw new ArgumentException("no characters to choose from");
            }
            return string.Empty;
        }
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        for (int i = 0; i < length; i++)
        {
            s.Append(chars[RandomRange(0, chars.Length)]);
        }
        return s.ToString();
    }

    public static bool IsEmail(string str)
    {
        return !string.IsNullOrEmpty(str) && System.Text.RegularExpressions.Regex.IsMatch(str, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    /// <summary>
    /// Checks an 18-character resident ID number: 17 digits and the ISO 7064 MOD 11-2 check
    /// character (0-9 or X).
    /// </summary>
    public static bool CentificateRole(string id)
    {
        if (id == null || id.Length != 18)
        {
            return false;
        }
        // Digit i is weighted by weights[i], and the sum mod 11 picks the check character from the
        // table. A sum of 100 leaves 1, so the 18th character must be '0'; a lower-case x is
        // accepted.
        int[] weights = new int[] { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        int sum = 0;
        for (int i = 0; i < 17; i++)
        {
            if (!char.IsDigit(id[i]))
            {
                return false;
            }
            sum += (id[i] - '0') * weights[i];
        }
        return "10X98765432"[sum % 11] == char.ToUpperInvariant(id[17]);
    }

    /// <summary>
    /// Loaded on the first call and kept for the rest of the run.
    /// </summary>
    static List<string> _filterWords;

    /// <summary>
    /// Masks each word of the filter list (Tables/FilterWords, one a line) with '*'.
    /// </summary>
    public static string WordsFilter(string str)
    {
        if (_filterWords == null)
        {
            TextAsset asset = Resources.Load<TextAsset>("Tables/FilterWords");
            // A missing asset gives an empty list. Each line is trimmed, which also drops a
            // trailing '\r', and blank lines are skipped.
            _filterWords = asset == null ? new List<string>() : asset.text.Split('\n').Select(w => w.Trim()).Where(w => w != string.Empty).ToList();
        }
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        foreach (string word in _filterWords)
        {
            // Replace is case-sensitive and runs word by word in file order, so text already
            // masked by an earlier word is not matched again.
            str = str.Replace(word, new string('*', word.Length));
        }
        return str;
    }

    public static bool IsEmotionUnlock(int id)
    {
        DataEmotion data = TableEmotion.Instance.GetData(id);
        // No row means locked, and a row without a two-number UnlockArr means unlocked. Otherwise
        // UnlockArr[0] is one more than the UnlockType value it is compared with, UnlockArr[1] is
        // the value to reach, and any unlisted type checks the player's level.
        if (data == null || data.UnlockArr == null || data.UnlockArr.Length < 2)
        {
            return data != null;
        }
        switch (data.UnlockArr[0] - 1)
        {
            case (int)UnlockType.Achieve:
                return (int)PlayerData.Instance.AchieveLevel >= data.UnlockArr[1];
            case (int)UnlockType.VIP:
                return (int)PlayerData.Instance.PurchaseVipLevel >= data.UnlockArr[1];
            case (int)UnlockType.Championship:
                return PlayerData.Instance.my_areaData.grade_id >= data.UnlockArr[1];
            default:
                return PlayerData.Instance.Level >= data.UnlockArr[1];
        }
    }

    /// <summary>
    /// Offers the store package of that name (TableUnityIAP iap_id or title); false when there is none.
    /// </summary>
    public static bool PushIAPPackage(string name)
    {
        // The first entry whose iap_id or title matches is offered; id is copied to a local so the
        // purchase callback buys that entry.
        foreach (KeyValuePair<uint, DataUnityIAP> item in TableUnityIAP.Instance.GetMap())
        {
            if (item.Value.iap_id == name || item.Value.title == name)
            {
                int id = (int)item.Key;
                ShowMessageYesNo(TipType.OkayAndCancel, item.Value.pack_content, null, () => SystemBasis<PurchaseManager>.Instance.Purchase(id));
                return true;
            }
        }
        return false;
    }

    //购买后询问评价的文字
    public const int EvaluteLanguageID = 440099;

    /// <summary>
    /// After the first purchase asks once for a store rating.
    /// </summary>
    public static void CheckEvaluteJustPay()
    {
        // The flag is written before the dialog shows, so the request appears only once while the
        // stored flag stays set, even if it is declined.
        if (PlayerPrefs.GetInt("EvaluteJustPay", 0) != 0)
        {
            return;
        }
        PlayerPrefs.SetInt("EvaluteJustPay", 1);
        ShowMessageYesNo(TipType.OkayAndCancel, GetLanguageStr(EvaluteLanguageID), null, () => Application.OpenURL(VersionInfo.GooglePlayDownloadUrl));
    }

    /// <summary>
    /// Appends a line to a file under persistentDataPath/dir.
    /// </summary>
    public static void WriteFileAppend(string dir, string fileName, string content)
    {
        // CreateDirectory does nothing when the folder exists. Each call adds the content and a
        // newline to the end of the file, creating the file if needed.
        string path = System.IO.Path.Combine(Application.persistentDataPath, dir);
        System.IO.Directory.CreateDirectory(path);
        System.IO.File.AppendAllText(System.IO.Path.Combine(path, fileName), content + "\n");
    }

    /// <summary>
    /// No mail server is reached: the feedback goes to the local outbox (persistentDataPath/Feedback).
    /// </summary>
    public static void SendEmail(string userid, string content)
    {
        // Each user gets one file, named userid.txt, in the Feedback folder, with one line per
        // message.
        WriteFileAppend("Feedback", userid + ".txt", content);
        LogManager.Log("feedback from " + userid + " kept in the outbox");
    }

    #endregion
}
