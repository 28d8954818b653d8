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
        int[] addArr = GameDefines.Quality_Level_Add_Arr;   //每怪物的追加等级加成对其它怪物升级时产生的影响
         
        // The total is split roughly 6/11 to animals and the rest to boards. For example, addTimes
        // = 11 gives 6 and 5.
        int animalAddTimes = (int)(addTimes * 6f / 11f); //要提升的动物个数
        int boardAddTimes = addTimes - animalAddTimes;  //要提升的怪物个数

        foreach (var item in formation.actorsDic)
        {
            var dataAnimal = TableAnimals.Instance.GetData(item.Value.TypeID);
            // quality must be at least 1, because it indexes addArr with quality - 1. The
            // remaining count can go negative, in which case the loop below runs zero times.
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
            Dictionary<int, int> posLevelDic = new Dictionary<int, int>();
            foreach (var item in formation.actorsDic)
            {
                posLevelDic.Add(item.Value.PosID, GetAIObjLevelUpRate(item.Value.PosID, formation.formationID, item.Value.TypeID, item.Value.Level, BeReplacedType.Animal));
            }
            int randomPos = -1;
            int posID = 0;
            foreach (var item in posLevelDic)
            {
                // Picks the positive score that is lowest, with ties going to the first one. Units
                // that return -1 (level 25 or more) are skipped. If every unit is capped, nothing
                // is raised this round.
                if (item.Value < randomPos || randomPos < 0)
                {
                    if (item.Value > 0)
                    {
                        randomPos = item.Value;
                        posID = item.Key;
                    }
                }
            }
            // A posID of 0 means no eligible unit was found.
            if (posID > 0)
            {
                formation.actorsDic[posID].Level += 1;  //每一次角色有X%的几率攻击到++的次数
            }
        }
        //更新怪物升级情况
        for (int k = 0; k < boardAddTimes; k++)
        {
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
        // The new formation shares the same dictionaries, so the input formation's levels were
        // changed in place as well.
        newFormation.actorsDic = formation.actorsDic;
        newFormation.boardsDic = formation.boardsDic;
        return newFormation;
    }
    private static int GetAIObjLevelUpRate(int posID, int formationID, int typeID, int Level, BeReplacedType type)
    {
        int[] positionLevelup = new int[] { 0, 3, 6 };  //不同品质会造成的额外等级差，品质越高等级差越大
        // Level 25 or more returns -1, which excludes the unit from further level gains.
        if (Level >= 25)
        {
            return -1;
        }
        // Unlisted positions keep a posLevel of 0.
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
            // Type IDs above _infiniteID are offset by 2 instead of 1. Any result outside 0..2
            // goes out of range for positionLevelup.
            if (typeID > GameDefines._infiniteID) {quality -= 2; } else { quality -= 1; }
            addLevel += positionLevelup[quality];
            // The random bonus range depends on posLevel; for example, posLevel 4 gives
            // RandomRange(0, 1). The score returned is the level plus the bonus, and the caller
            // raises the unit with the lowest score.
            addLevel += RandomRange(0, 3 - posLevel / 2);
        }
        else
        {
            addLevel += positionLevelup[TableBoards.Instance.GetData(typeID).quality - 1];
            // For boards the range grows with posLevel instead; for example, posLevel 3 gives
            // RandomRange(0, 3).
            addLevel += RandomRange(0, (posLevel + 1) / 2 + 1);
        }
        addLevel += Level;
        return addLevel;
    }
    public static Vector3 GetReboundDir(Weapon weapon, Transform attacker, Transform target, bool forceHighAttack = false)
    {
        //求速度方向
        float gunVelocity = weapon.velocityCOE;
        Vector3 gunPosition = attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;
        Vector3 aircraftVelocity = Vector3.zero;
        float velocityDir = aircraftVelocity.magnitude;

        //先求出目标在直线上的点
        Vector3 lineHitPoint = calculateLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward);

        // Effective vertical gravity for this weapon's rigidbody. The moon mode flips its sign,
        // and formulaProjectile also changes its angle choice in that mode.
        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }

        Vector3 hitPoint = calculateNoneLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward, lineHitPoint, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, forceHighAttack || weapon.isHighAttack);

        // With no solution, weapon types 10004 and 10005 aim 30 units above the target, and the
        // others aim straight at it.
        if (hitPoint == Vector3.zero)
        {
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
        Transform objBody = null;
        var temp = attacker.GetComponent<AnimalATKAndDamage>();
        //先求出目标在直线上的点

        if (GameConfige._isPVP)
        {
            // With no aim target in PVP, a straight-down direction is returned.
            if (AITacticManager.Instance.AimTarget == null)
            {
                Debug.LogError("桢柯桢柯桢柯桢柯桢柯桢柯桢柯AITacticManager.Instance.AimTarget == null");
                return Vector3.down;
            }
            var targetFatherTrans = AITacticManager.Instance.AimTarget.GetComponent<ATKAndDamage>().GetBodyTrans();
            var temp2 = targetFatherTrans.Find("Target");
            // Aims at a child named "Target" when there is one, and otherwise at the body.
            objBody = temp2 == null ? targetFatherTrans : temp2;
            if(temp.GetObjTypeID() == 10014)
            {
                float offsetX = objBody.transform.position.x - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position.x;
                float speedX = offsetX / GameDefines.HeMaWeaponFlyTime;
                // Chooses the angle whose horizontal speed covers offsetX in the fixed flight
                // time. If |speedX| is greater than gunVelocity, Acos returns NaN.
                float speedStandar = Mathf.Acos(speedX/ gunVelocity);
                return new Vector3(Mathf.Cos(speedStandar), Mathf.Sin(speedStandar), 0);
            }
            else if(temp.GetObjTypeID() == 10019)
            {
                float offsetX = objBody.transform.position.x - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position.x;
                float standarOffsetX = RandomRange(0, 100) > 40 ? UnityEngine.Random.Range(-15, 0) : UnityEngine.Random.Range(20, 30);
                // A random offset, most often in -15..0 and otherwise in 20..30, mirrored toward
                // the target's side. offsetX / |offsetX| is the side sign and is undefined when
                // offsetX is 0. Multiplying by PI/360 halves the value as converted to radians.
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
        bool TargetNeedHighAttack = !isJuji && NeedHighAttack(attacker, AITacticManager.Instance.AimTarget);
        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }
        var hitPoint = calculateNoneLinearTrajectory(gunVelocity, localPosition, 0, objBody.position, Vector3.forward, line, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, TargetNeedHighAttack);

        // No ballistic solution. The shot aims 10 units above a side root instead, and in PVP the
        // side depends on whether this is the client.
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
        // Stores the lob choice on the weapon so that later aiming for this shot can reuse it.
        weapon.isHighAttack = TargetNeedHighAttack;

        // 增加AI弹道偏差系数
        float fSignOffset = 1;
        if (GameConfige._isPVP)
        {
            // Aim error in degrees, drawn uniformly between the two tuning values and scaled by
            // (100 - IQ)/100. For example, with the bounds at 10 and 2 and an IQ of 75, the error
            // falls between 0.5 and 2.5 degrees. At an IQ of 100 it is 0.
            fSignOffset = (RandomRange(0, 100000) * 1f / 100000 * (GameDefines._AI_放水力度_1 - GameDefines._AI_放水力度_2) + GameDefines._AI_放水力度_2) * (100 - GameConfige.AI_IQ_Finial) / 100;  // 产生X度以内的偏差
            // Shots marked isJuji keep only 20% of the error.
            if (isJuji)
                fSignOffset *= 0.2f;
        }
        else
        {
            int leastAIIQ = TableStage.Instance.GetData(GameConfige.stageID).min_AI_IQ;
            // The stage's minimum IQ is a floor on the player's stage AI IQ.
            int AIIQ = Mathf.Max(leastAIIQ, PlayerData.Instance.Stage_AI_IQ);
            fSignOffset = (RandomRange(0, 100000) * 1f / 100000 * (GameDefines._AI_放水力度_1 - GameDefines._AI_放水力度_2) + GameDefines._AI_放水力度_2) * (100 - AIIQ) / 100;  // 产生X度以内的偏差
            if (isJuji)
                fSignOffset *= 0.2f;
        }

        // Rotates the aim direction about Z by the error angle. A positive angle turns it
        // counterclockwise.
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

        float gravity = Physics2D.gravity.y * weapon.transform.GetComponent<Rigidbody2D>().gravityScale;
        if (GameConfige._specialTypeList.Contains(SpecialGameType.月亮))
        {
            gravity = -gravity; //月亮模式重力反向
        }

        Vector3 hitPoint = calculateNoneLinearTrajectory(gunVelocity, gunPosition, 0, target.position, Vector3.forward, lineHitPoint, gravity, GameDefines.BATTLE_TARGET_ACCURACY, Mathf.Infinity, needHighAttack);

        if (hitPoint == Vector3.zero)
        {

            // Unlike the other aiming methods, this returns zero on failure, so callers must check
            // for it.
            return Vector3.zero;
        }

        Vector3 dir = hitPoint - attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().position;

        return dir.normalized;
    }

    private static bool NeedHighAttack(Transform attacker, GameObject Target)
    {
        // The AI only considers lobbing shots at an IQ of 60 or more. A force flag can override
        // the per-type rules below.
        if(GameConfige.AI_IQ_Finial < 60f)
        {
            return false;
        }
        if(SystemBasis<AITacticManager>.Instance.bForceHighAttack == true)
        {
            return true;
        }
        int typeID = attacker.GetComponent<ATKAndDamage>().GetObjTypeID();
        // Only these attacker types ever lob. The decision depends on the enemy tree layout and on
        // whether the unit at a given position is still alive.
        if(typeID == 10007 ||  typeID == 10003 || typeID == 10008 || typeID == 10025)
        {
            if(!Target || !Target.GetComponent<AnimalATKAndDamage>())
            {
                return false;
            }
            bool isLeft = GameManager.Instance._leftList.Contains(Target);
            int enemyTreeID = PlayerData.Instance.GetRightTreeID();
            if (isLeft)
                enemyTreeID = PlayerData.Instance.GetLeftTreeID();
            int posID = Target.GetComponent<ObjIndex>().posID;
            // Position IDs above 100 are folded back by 100, so both ranges map to the same slot.
            if (posID > 100)
            {
                posID -= 100;
            }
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
                // Only the first creature matching the position is checked. If none matches, the
                // result is false.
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

            // Quadratic in the intercept distance along the target's direction of travel. It is
            // reached only when aircraftVelocity is nonzero, but every caller here passes 0.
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

            // Takes the larger root of the two solutions.
            if (l1 < l2)    //损失精度
                l1 = l2;    //选一个大的

            hitPoint = aircraftPosition + aircraftDirection * l1;
        }
        else
        {
            // With a stationary target, the straight-line intercept is simply the target's
            // position.
            hitPoint = aircraftPosition; //飞机速度为0，子弹指向飞机位置处
        }
        return hitPoint;
    }


    private static Vector2 formulaProjectile(float X, float Y, float V, float G, bool needHighAttack)
    {
        if (G == 0) //重力G等于0，简单计算
        {
            // With no gravity the shot is a straight line, so the angle is atan(Y/X) and the time
            // is path length over speed.
            float fangle = Mathf.Atan(Y / X);
            float fclock = Y / Mathf.Sin(fangle) / V;
            return new Vector2(fangle, fclock);
        }
        // Discriminant of the fixed-speed projectile equation. When negative, the target is out of
        // reach at speed V under gravity G, and the zero vector tells callers there is no
        // solution.
        float test = Mathf.Pow(V, 4) - G * (G * X * X - 2 * Y * V * V); //带入下面公示计算，如果小于0无解
        if (test < 0)
            return Vector2.zero;

        // Two candidate launch angles from the standard fixed-speed projectile formula. With G
        // equal to zero the division is avoided because that case returned earlier; X equal to
        // zero still divides by zero here.
        float angle1 = Mathf.Atan((-(V * V) + Mathf.Sqrt(test)) / (G * X));
        float angle2 = Mathf.Atan((-(V * V) - Mathf.Sqrt(test)) / (G * X));

        // In normal gravity the flatter angle is used unless a high lob is requested. In the moon
        // mode the larger angle is always taken, whatever needHighAttack says.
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
        return new Vector2(angle1, clock);
    }
    /// <summary>
    /// 有一个匀速直线运动的物体，已知初始点坐标，该物体的方向，物体速度，求T时刻该物体所在坐标，
    /// 当3点共线时，发现那个2个点到第3个点距离随着移动越来越远，该方法是为了防止这种情况发生
    /// </summary>
    private static Vector3 formulaTarget(float VT, Vector3 PT, Vector3 DT, float TT)
    {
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
        // A zero hit point means an earlier step found no solution. Every caller treats a returned
        // Vector3.zero as "no trajectory".
        if (hitPoint == Vector3.zero) // 没碰到目标点
            return Vector3.zero;

        //3D视点转2D (方向) 默认朝上(0,1,0)视角， 物体指向屏幕前方，势必将朝上的角度向前方偏移

        Vector3 tempForward = new Vector3(hitPoint.x, gunPosition.y, hitPoint.z) - gunPosition;  //z相同的规则下x轴越接近，就认为角度越小
        // Rotates the horizontal offset to the target onto +Z, so the problem becomes 2D: Z is the
        // range and Y is the height. The inverse rotation below maps the answer back.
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
        // Predicts where the target will be after the bullet's flight time. Every caller passes
        // speed 0, so this is always the target's own position.
        Vector3 targetPosition_T = formulaTarget(TargetVelocity, TargetPosition, TargetDirection, calactTime);//方向运动线的目标假设点

        Vector3 distancePoint = targetPosition_T - hitPoint;   //假设点到理论点距离
        float fDis = distancePoint.magnitude;

        // diff is the previous miss distance, starting at Infinity. If the miss grows instead of
        // shrinking, the iteration is diverging and gives up with zero.
        if (fDis > diff)
        {
            return Vector3.zero;    //方向错误
        }
        else if (fDis < accuracy) //距离小于精度，返回结果
        {
            //2D方向逆推回3D （方向）
            quaternion = Quaternion.Inverse(quaternion);

            float Y1 = Mathf.Tan(vector2.x) * distanceZ;
            return quaternion * new Vector3(0, Y1, distanceZ) + gunPosition;
        }
        else
        {
            // Retries aiming at the predicted target position, with the current miss as the new
            // bound. Recursion ends either on convergence or on divergence.
            return calculateNoneLinearTrajectory(gunVelocity, gunPosition, aircraftVelocity, aircraftPosition, aircraftDirection, targetPosition_T, G, accuracy, fDis, needHighAttack);
        }
    }
}
