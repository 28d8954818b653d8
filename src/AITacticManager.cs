/*
 * Picks, for the side the AI plays, which animal attacks and what it aims at. Reading Attacker
 * while it is null starts a search: tutorial stages use scripted turn data, and every other stage
 * goes through FindPvPAttaker. That method filters table tactics for each attack-capable animal,
 * expands them into concrete targets with GetInfoList, and weights each candidate with
 * multiplicative coefficients. It then takes the heaviest outside PvP, or draws one by weight in
 * PvP. CheckInfo writes the result into the shared attacker, AimTarget and bForceHighAttack fields
 * and records lastTactic for the next search's combo bonus, and ResetAttacker clears that state so
 * the next read searches again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// All selection results live in instance fields, so each search overwrites what the previous one
/// chose.
/// </summary>
public class AITacticManager : SystemBasis<AITacticManager>
{
	/// <summary>
	/// Tactic rows grouped by their animalID; AllDataDic fills it on first use.
	/// </summary>
	private Dictionary<int,List<DataAITactic>> allDataDic = new Dictionary<int, List<DataAITactic>>();

	/// <summary>
	/// 上一次执行的tactic
	/// </summary>
	private int lastTactic = -1 ;

	/// <summary>
	/// 强制选择高伤害技能
	/// </summary>
	public bool bForceHighAttack ;

	/// <summary>
	/// Lazily built lookup from animal type id to that type's tactic rows, read by FindPvPAttaker.
	/// </summary>
	public Dictionary<int,List<DataAITactic>> AllDataDic 
	{
		get 
		{
			// Grouping runs only while the cache is empty, so an empty table is scanned again on
			// every read; a non-empty dictionary assigned through the setter is used as is.
			if(allDataDic.Count == 0)
			{
				//上级分类
				foreach(var item in TableAITactic.Instance.GetMap())
				{
					// Rows are grouped by the animal type they belong to, which FindPvPAttaker
					// later matches against GetObjTypeID() of each own animal.
					int type = item.Value.animalID;
					if (allDataDic.ContainsKey(type))
					{
						allDataDic[type].Add(item.Value);
					}
					else
					{
						List<DataAITactic> l = new List<DataAITactic>();
						l.Add(item.Value);
						allDataDic.Add(type,l);
					}
				}
			}
			return allDataDic;
		}
		set
		{
			allDataDic = value;
		}
	}

	/// <summary>
	/// Code inside the class writes this backing field directly, so assigning it never triggers the
	/// search in the Attacker getter.
	/// </summary>
	private GameObject attacker ;
	private GameObject aimTarget ;

	public GameObject Attacker 
	{
		get
		{
			// The search runs only while no attacker is cached; once one is found, later reads
			// return it until ResetAttacker or the setter clears it.
			if(attacker == null)
			{
				// Only tutorial stages get scripted choices; every other stage type, PvP or not,
				// is resolved by FindPvPAttaker.
				if(GameConfige._stageType == StageType.Tutorial)
				{
					FindTutorialAttacker();
				}
				else
				{
					FindPvPAttaker();
				}
				// The attacker's lock (a lion's shot homes on it): the body of the animal it aims at.
				if(attacker != null)
					attacker.GetComponent<AnimalATKAndDamage>().WeaponTarget = AimTarget != null && AimTarget.GetComponent<AnimalATKAndDamage>() ? AimTarget.transform.Find("monkeyBody").gameObject : null;
			}
			// May still be null when no search branch assigned an attacker.
			return attacker;
		}
		set
		{
			attacker = value;
		}
	}

	/// <summary>
	/// Assigned from outside this class; analysis type 2 tactics aim at it while it is alive and
	/// not reflecting.
	/// </summary>
	private GameObject playerLastAttacker;
	public GameObject PlayerLastAttacker
	{
		get
		{
			return playerLastAttacker;
		}
		set
		{
			playerLastAttacker = value;
		}
	}

	public GameObject AimTarget
	{
		set
		{
			aimTarget = value;
		}
		get
		{
			return aimTarget;
		}
	}

	/// <summary>
	/// AimTarget is cleared before Attacker so the next Attacker read starts its search with no
	/// stale target; lastTactic is kept, so a combo bonus can still apply.
	/// </summary>
	public void ResetAttacker()
	{
		AimTarget = null ;
		Attacker = null ;
		bForceHighAttack = false;
	}

	/// <summary>
	/// 屏蔽装备斧头的时候三连击以外的指令
	/// </summary>
	/// <returns><c>true</c>, if need block bat t xi ling was checked, <c>false</c> otherwise.</returns>
	/// <param name="attackerTypeId">Attacker type identifier.</param>
	/// <param name="tacticID">Tactic I.</param>
	/// <param name="enemyList">Enemy list.</param>
	/// <param name="enemyformationID">Enemyformation I.</param>
	private bool _检查需要屏蔽的策略类型1(int attackerTypeId,int tacticID ,List<GameObject> enemyList ,int enemyformationID)
	{
		// Returns false to drop a tactic and true to keep it. Only attacker type 10005 is
		// examined; any other type, tactic id or formation reaches the final return true.
		if(attackerTypeId == 10005)
		{
			// Tactic ids come in groups of four; this group is only vetoed against enemy formation
			// 1.
			if(tacticID == 991 || tacticID == 992 || tacticID == 993 || tacticID == 994)
			{
				if(enemyformationID == 1)
				{
					//玩家破592格子的奶牛之后 留兔子和乌龟背锅
					foreach(GameObject obj in enemyList)
					{
						AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
						// posID % 100 gives the slot inside the formation, e.g. posID 305 is slot
						// 5. The first living animal found in that slot decides the answer; if
						// none is alive, control falls through to true.
						if(targetATK && obj.GetComponent<ObjIndex>().posID % 100 == 5 && targetATK.Hp > 0)
						{
							// A reflecting occupant or one of type 10025 vetoes the tactic; any
							// other living occupant lets it through.
							if(GameManager.Instance.IsObjGetBuff(obj,BuffType.乌龟反弹) || GameManager.Instance.IsObjGetBuff(obj,BuffType.反弹))
							{
								return false;
							}
							if(targetATK.GetObjTypeID() == 10025)
							{
								return false;
							}
							//奶牛
							return true;
						}
							
					}
					
				}
			}
			else if(tacticID == 1001 || tacticID == 1002 || tacticID == 1003 || tacticID == 1004)
			{
				// Same rule as the group above, but for the animal in slot 8.
				if(enemyformationID == 1)
				{
					//玩家破土拨鼠之后 留兔子和乌龟背锅
					foreach(GameObject obj in enemyList)
					{
						AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
						if(targetATK && obj.GetComponent<ObjIndex>().posID % 100 == 8 && targetATK.Hp > 0)
						{
							if(GameManager.Instance.IsObjGetBuff(obj,BuffType.乌龟反弹) || GameManager.Instance.IsObjGetBuff(obj,BuffType.反弹))
							{
								return false;
							}
							if(targetATK.GetObjTypeID() == 10025)
							{
								return false;
							}
							//奶牛
							return true;
						}
						
					}
				}
			}
			else if(tacticID == 971 || tacticID == 972 || tacticID == 973 || tacticID == 974)
			{
				// This group is vetoed only against enemy formation 2, and several slots are
				// examined instead of one.
				if(enemyformationID == 2)
				{
					foreach(GameObject obj in enemyList)
					{
						AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
						if(targetATK)
						{
							int indexPos = obj.GetComponent<ObjIndex>().posID % 100;
							// Living occupants of slots 5, 9 and 12 veto on reflection or type
							// 10025; otherwise continue moves to the next enemy and skips the
							// check below.
							if(indexPos == 5 || indexPos == 9 || indexPos == 12 )
							{
								if( targetATK.Hp > 0)
								{
									if(GameManager.Instance.IsObjGetBuff(obj,BuffType.乌龟反弹) || GameManager.Instance.IsObjGetBuff(obj,BuffType.反弹))
									{
										return false;
									}
									if(targetATK.GetObjTypeID() == 10025)
									{
										return false;
									}
									continue;
								}
							}

							// Reached for slots 8 and 9 only when the block above did not
							// continue; a living type-10017 occupant vetoes the tactic.
							if(indexPos == 8 || indexPos == 9)
							{
								if( targetATK.Hp > 0 )
								{
									if(targetATK.GetObjTypeID() == 10017)
									{
										return false;
									}
								}
							}
							
						}
						
					}
				}
			}
			else if(tacticID == 981 || tacticID == 982 || tacticID == 983 || tacticID == 984)
			{
				// Formation 3 variant: slot 1 takes the reflect/10025 rule and slots 8 and 9 take
				// the 10017 rule.
				if(enemyformationID == 3)
				{
					//玩家破592格子的奶牛之后 留兔子和乌龟背锅
					foreach(GameObject obj in enemyList)
					{
						AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
						if(targetATK)
						{
							int indexPos = obj.GetComponent<ObjIndex>().posID % 100;
							if(indexPos == 1 && targetATK.Hp > 0)
							{
								if(GameManager.Instance.IsObjGetBuff(obj,BuffType.乌龟反弹) || GameManager.Instance.IsObjGetBuff(obj,BuffType.反弹))
								{
									return false;
								}
								if(targetATK.GetObjTypeID() == 10025)
								{
									return false;
								}
								continue;
							}
							if(indexPos == 8 || indexPos == 9)
							{
								if( targetATK.Hp > 0 )
								{
									if(targetATK.GetObjTypeID() == 10017)
									{
										return false;
									}
								}
							}
						}
						
					}
				}
			}
		}
		// No veto found, so the tactic is kept.
		return true;
	}

	/// <summary>
	/// Shared veto for analysis types 2, 3 and 4 in GetInfoList, keyed on the acting animal's type,
	/// the enemy formation and the proposed target's slot; true keeps the candidate.
	/// </summary>
	private bool _检查需要屏蔽的策略类型2至4(GameObject attacker ,GameObject target , List<GameObject> enemyList ,int enemyformationID)
	{
		int attackerType = attacker.GetComponent<ATKAndDamage>().GetObjTypeID();

		// For these six types against formation 1: while any living animal holds slot 12, an
		// animal target in slot 2 is vetoed.
		if(attackerType == 10021 || attackerType == 10003 ||
		    attackerType == 10007 || attackerType == 10008 ||
		   attackerType == 10020 || attackerType == 10025 )
		{
			if(enemyformationID == 1)
			{
				//若破坏592的牛，则屏蔽 破622号的木板 狼人、猫、奶牛、熊猫、野兽猴
				foreach(GameObject obj in enemyList)
				{
					AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
					if(targetATK && obj.GetComponent<ObjIndex>().posID % 100 == 12 && targetATK.Hp > 0)
					{
						//判断一下是否当前充满了乌龟
						if(target.GetComponent<AnimalATKAndDamage>() && target.GetComponent<ObjIndex>().posID % 100 == 2)
						{
							return false;
						}
					}
				}

			}
		}

		// Same set plus 10019 against formation 2: while slot 8 holds a living animal, an animal
		// target in slot 9 is vetoed. Both checks can apply to one call, and failing either drops
		// the candidate.
		if(attackerType == 10021 || attackerType == 10003 ||
			attackerType == 10007 || attackerType == 10008 ||
			attackerType == 10020 || attackerType == 10025 ||
			attackerType == 10019 )
		{
			if(enemyformationID == 2)
			{
				//若破坏535的瓦斯鬼，则屏蔽 破644号的牛 狼人、猫、奶牛、熊猫、野兽猴、龙
				foreach(GameObject obj in enemyList)
				{
					AnimalATKAndDamage targetATK = obj.GetComponent<AnimalATKAndDamage>();
					if(targetATK && obj.GetComponent<ObjIndex>().posID % 100 == 8 && targetATK.Hp > 0)
					{
						//判断一下是否当前充满了牛
						if(target.GetComponent<AnimalATKAndDamage>() && target.GetComponent<ObjIndex>().posID % 100 == 9)
						{
							return false;
						}
					}
				}
				
			}
		}
		return true;
	}

    /// <summary>
    /// Full weighted search: pick sides, filter table tactics, expand them to targets, weight them,
    /// then commit one through CheckInfo or a fallback.
    /// </summary>
    private void FindPvPAttaker()
    {
		// Defaults: the AI acts with the left animals against everything on the right, using the
		// right formation id.
		List<GameObject> myList = GameManager.Instance._leftAnimalList ;
		List<GameObject> enemyList = GameManager.Instance._rightList;
		int tempAliveAnimalCount = GameManager.Instance.LeftAliveAnimalCount;
		int enemyFormationID = PlayerData.Instance.GetRightFormationData().formationID ;
		
		if(GameConfige._isPVP)
		{
			// In PvP the AI takes the right side only when this flag is set; otherwise the
			// defaults stand.
			if(GameConfige._isPlayWithAIAtLeft)
			{
				myList = GameManager.Instance._rightAnimalList ;
				enemyList = GameManager.Instance._leftList;
				enemyFormationID = PlayerData.Instance.GetLeftFormationData().formationID ;
				tempAliveAnimalCount = GameManager.Instance.RightAliveAnimalCount;
			}

		}
		else
		{
			//如果有回合局部效果的话 可以以这种方法 切换当前需要计算的对方阵型
			if(GameManager.Instance.Turns % 2 != 0)
			{
				// Outside PvP, odd turns make the right side act against the left, e.g. turn 3
				// swaps sides while turn 4 keeps the defaults.
				myList = GameManager.Instance._rightAnimalList;
				enemyList = GameManager.Instance._leftList;
				tempAliveAnimalCount = GameManager.Instance.RightAliveAnimalCount;
				enemyFormationID = PlayerData.Instance.GetLeftFormationData().formationID ;
			}
		}
		
		//1 先筛选策略
		List<AITacticInfo> filterTacticList = new List<AITacticInfo>();
		// 寻找有没有目标
		int enemyAliveAniamlCount = 0;
		// Only objects carrying AnimalATKAndDamage with Hp above zero count; this total is matched
		// against each tactic's enemyRest list.
		foreach(var item in enemyList)
		{
			if(item.GetComponent<AnimalATKAndDamage>() && item.GetComponent<ATKAndDamage>().Hp > 0)
			{
				enemyAliveAniamlCount++;
			}
		}

        // Candidates are gathered per own animal, so two animals of the same type each get their
        // own copy of a matching tactic.
        foreach (var kvp in myList)
        {
            //该动物是否可以攻击
            if (GameManager.Instance.CanAniamlAttack(kvp))
            {
				int objTypeID = kvp.GetComponent<ATKAndDamage>().GetObjTypeID();
                int currentLayer = (int)kvp.GetComponent<ATKAndDamage>()._layer;

                // Types without table rows contribute no candidates.
                if (AllDataDic.ContainsKey(objTypeID))
                {
                    List<DataAITactic> l = AllDataDic[objTypeID];
                    //寻找有没有满足前置条剧的策略
                    foreach (var item in l)
                    {
                        // A tactic applies only to an animal standing on the layer the row names.
                        if (item.animalLayer == currentLayer)
                        {
                            //1. 先添加满足条件的技能
                            if (item.enemyRest.Contains(enemyAliveAniamlCount))
                            {
								// The type-1 veto needs the enemy list and formation, so it runs
								// here, before any target is chosen.
								if(_检查需要屏蔽的策略类型1(objTypeID,(int)(item.id),enemyList,enemyFormationID))
								{

									// A fresh DataAITactic is built for each candidate, so the
									// rate written during weighting lands on this object and not
									// on the table row.
									filterTacticList.Add(
										new AITacticInfo()
										{
											attacker = kvp,
											data = new DataAITactic()
											{
												analysisStr = item.analysisStr,
												analysisType = item.analysisType,
												animalID = item.animalID,
												animalLayer = item.animalLayer,
												attackPos = item.attackPos,
												bForceHighAttack = item.bForceHighAttack,
												comboRate = item.comboRate,
												enemyRest = item.enemyRest,
												id = item.id,
												name = item.name,
												rate = item.rate
											}
										}
									);
									
								}

                                
                            }
                        }
                    }
                }
            }
        }

		//2. 生成实例化信息
		List<AITacticInfo> tacticInfoList = GetInfoList(filterTacticList ,enemyList ,enemyFormationID);

		//计算权重
		int weightTotal = 0 ;
		
		// Per-type multiplier computed once per search from the acting side's attack-capable
		// animals.
		Dictionary<int ,float> typeCoeDic = GetTypeCoeDic(myList);
		
		float bestRate = 0 ;
		AITacticInfo bestInfo = null;
		// Each candidate's weight is rebuilt from scratch: table rate, combo, buff and type
		// factors, IQ exponent, then rounding and capping.
		foreach(AITacticInfo tacticInfo in tacticInfoList)
		{
			// attackerInfo supplies the type id for the 10010 check and the key into typeCoeDic.
			ATKAndDamage attackerInfo = tacticInfo.attacker.GetComponent<ATKAndDamage>();
			//连击增益
			if(tacticInfo.data.id / 10 == lastTactic / 10 && tacticInfo.data.id / 100 == lastTactic / 100)
			{
				// Combo: a candidate whose id shares its tens group with lastTactic, e.g. 994
				// after 992 (both 99), gets table rate times comboRate. lastTactic is cleared
				// here, so only the first matching candidate in list order is boosted.
				lastTactic = -1 ;
				tacticInfo.data.rate = TableAITactic.Instance.GetData((int)tacticInfo.data.id).rate * tacticInfo.data.comboRate;
			}
			else
			{
				// The weight always starts from the table row, not from the value copied into the
				// candidate.
				tacticInfo.data.rate = TableAITactic.Instance.GetData((int)tacticInfo.data.id).rate ;
			}
			//策略增益
			if(GameManager.Instance.IsObjGetBuff(tacticInfo.attacker,BuffType.缩小))
			{
				// A shrunken attacker is damped sharply: a rate of 400 becomes sqrt(400) / 100 =
				// 0.2.
				tacticInfo.data.rate = Mathf.Pow(tacticInfo.data.rate,0.5f) / 100.0f;
			}

			if(attackerInfo.GetObjTypeID() == 10010 )
			{
				// A wounded type-10010 animal has its weight raised a hundredfold.
				if(attackerInfo.Hp < attackerInfo.InitialHp)
				{
					tacticInfo.data.rate *= 100f; 
				}
				
			}

			//被普通攻击的单位的体力之和 / 目标单位的体力
			float targetCostCoe = GetTargetCostCoe(tacticInfo.target);
			//单位羊力增益
			float shanYangCoe = GetShanYangCoe(tacticInfo.attacker);
			//猩猩增益
			float xingXingCoe = GetXingXingCoe(tacticInfo.attacker);
			//兔子增益
			float tuZiCoe = GetTuZiCOE(tacticInfo.target);
			//狮子增益 
			float shiZiCoe = GetShiZiCoe(tacticInfo.attacker);
			float qiECoe = GetAttackQiECOE(tacticInfo.target, tempAliveAnimalCount);

			// Each factor is 1 unless its condition holds, so the product only moves weights in
			// the cases the helper methods single out.
			float moreCoe = targetCostCoe * shanYangCoe * xingXingCoe * tuZiCoe * shiZiCoe * qiECoe;

			tacticInfo.data.rate *= moreCoe;

			// typeCoeDic is keyed by GetObjTypeID(false), the same key GetTypeCoeDic uses, and
			// holds every type that has an attack-capable animal, which each candidate's attacker
			// is.
			tacticInfo.data.rate *= typeCoeDic[attackerInfo.GetObjTypeID(false)];

			float finalCoe = tacticInfo.data.rate ;
			//智商提升
			finalCoe = Mathf.Pow(finalCoe,GameConfige.AI_IQ_Finial / 100.0f);

			// With AI_IQ_Finial at 200, a weight of 50 becomes 50^2 = 2500. Ceil and Max(1) make
			// every weight a positive whole number, so even a weight of 0.2 stays drawable as 1.
			tacticInfo.data.rate = Math.Max(1,(int)Mathf.Ceil(finalCoe));

			// A single weight is capped at a tenth of int.MaxValue, leaving headroom in the int
			// weightTotal for several capped weights.
			if( int.MaxValue / tacticInfo.data.rate < 10 )
			{
				tacticInfo.data.rate = int.MaxValue / 10.0f;
			}
			// Strict > keeps the first of equally weighted candidates as the best one.
			if(!GameConfige._isPVP && tacticInfo.data.rate > bestRate)
			{
				bestRate = tacticInfo.data.rate;
				bestInfo = tacticInfo;
			}
			// Running sum that bounds the random draw in PvP.
			weightTotal += (int)tacticInfo.data.rate;
		}
		if(GameDefines._isDebugAIStrategy)
		{
			Debug.LogError(bestRate);
		}
		int count = 1 ;
		if(GameDefines._isDebugAIStrategy)
		{
			foreach(AITacticInfo info in tacticInfoList)
			{
				LogManager.LogError(count + ": ID:" + info.data.id + ", 描述：" + info.data.name 
				                    + ", 权重：" + info.data.rate + ", attacker" + info.attacker);
				count ++;
			}
		}
		
		// Outside PvP there is no randomness: the heaviest candidate is committed and the draw
		// below is skipped.
		if(!GameConfige._isPVP)
		{
			CheckInfo(bestInfo , enemyList);
			bestRate = 0;
			return ;
		}

		// Ascending order puts the heaviest candidates at the end of the draw range. Equal weights
		// compare equal (a comparer that never returns 0 makes the sort throw).
		tacticInfoList.Sort((AITacticInfo a ,AITacticInfo b)=>{
			return a.data.rate.CompareTo(b.data.rate) ;
		});

		// No candidate survived: state is logged, then a plain fallback pick is made.
		if(tacticInfoList.Count == 0)
		{
			LogManager.LogError("没有找到满足条件的策略！");
			foreach(GameObject a in myList)
			{
				LogManager.LogError("name:" + a.gameObject + 
				                    " HP:" + a.GetComponent<ATKAndDamage>().Hp +
				                    " 是否冰冻" + (GameManager.Instance.IsObjGetBuff(a,BuffType.冰块) ? "是" :"否") +
				                    " 是否缩小" + (GameManager.Instance.IsObjGetBuff(a,BuffType.缩小) ? "是" :"否"));
			}

			foreach(GameObject a in enemyList)
			{
				string debugInfo = "name:" + a.gameObject ;
				if(a.GetComponent<ATKAndDamage>())
				{
					debugInfo += " HP:" + a.GetComponent<ATKAndDamage>().Hp ;
				}
				LogManager.LogError(debugInfo );
			}
			
			
			// Fallback pairs the first attack-capable own animal with the first living enemy
			// animal, without a tactic and without the forced high attack.
			foreach(GameObject a in myList)
			{
				if(GameManager.Instance.CanAniamlAttack(a))
				{
					attacker = a;
					bForceHighAttack = false ;
					break;
				}
			}
			
			foreach(GameObject a in enemyList)
			{
				if(a.GetComponent<AnimalATKAndDamage>() && a.GetComponent<AnimalATKAndDamage>().Hp > 0)
				{
					AimTarget = a.gameObject ;
					break;
				}
			}
			return ;
		}
		int randomNumber = 0 ;
		// A zero total is only logged; the draw still runs.
		if(weightTotal == 0)
		{
			LogManager.LogError("权重出错！");
		}
		// The drawn number is located in the cumulative weight ranges below.
		randomNumber = Util.RandomRange(0,weightTotal);

		float comPareValue = 0f ;
		// Each candidate owns the range [comPareValue, comPareValue + rate). With sorted weights
		// 1, 3 and 6, a draw of 5 falls in [4, 10) and picks the third candidate.
		for (int i = 0; i < tacticInfoList.Count; i++) 
		{
			AITacticInfo tacticInfo = tacticInfoList[i] ;
			if(randomNumber >= comPareValue && randomNumber < comPareValue + tacticInfo.data.rate)
			{
				CheckInfo(tacticInfo,enemyList);
				break;
			}
			comPareValue += tacticInfo.data.rate;
		}
    }

	/// <summary>
	/// Checks the info. 到这一步 目标 策略信息都确定了 就是 attacker是谁 
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="enemyList">Enemy list.</param>
	private void CheckInfo( AITacticInfo info ,List<GameObject> enemyList)
	{
		// Recorded before any branch, so the next search's combo check compares against this id
		// even when the plain assignment at the end is used.
		lastTactic =  (int)info.data.id ;
		//attackPos 【列 类型 key value 】
		if (info.data.analysisType == 1)
		{
			// For analysis type 1, attackPos can redirect the aim to a specific living part on the
			// enemy side. Element 0 is a layer (negative means any) and element 1 is an ObjType
			// (zero or less means any).
			foreach (GameObject obj in enemyList )
			{
				//指定的位置检查位置是否满足 任意位置也可以
				foreach(ATKAndDamage objATK in obj.GetComponentsInChildren<ATKAndDamage>())
				{
					if(objATK.Hp > 0)
					{
						//-1 则为任意位置 可以选择堆叠第一个找到的
						if((int)objATK._layer == info.data.attackPos[0] || info.data.attackPos[0] < 0)
						{
							// Null stands for any object type.
							ObjType objType = ObjType.Null;
							//填上就会满足指定类型 默认满足任意类型
							if(info.data.attackPos[1] > 0)
							{
								objType = (ObjType)info.data.attackPos[1];
							}

							// The first living child component whose kind matches the requested
							// ObjType wins. Scanning follows enemyList order, then child order.
							if ((objATK.GetComponent<AnimalATKAndDamage>() && objType == ObjType.Animal) 
							    || (objATK.GetComponent<BoardATKAndDamage>() && objType == ObjType.Board) 
							    || (objATK.GetComponent<StringATKAndDamage>() && objType == ObjType.Rope) 
							    || (objATK.GetComponent<knotATKAndDamage>() && objType == ObjType.Knot) 
							    || objType == ObjType.Null  )
							{
								//按道理讲 应该取 策略里面对应的 attackerPos指定的英雄 也就是 info.attacker
								attacker = info.attacker  ;
								bForceHighAttack = info.data.bForceHighAttack > 0 ;
								// With a concrete type, the matched part becomes the aim.
								// Otherwise the candidate's own target is kept, which is the same
								// result as the assignment below.
								if(objType != ObjType.Null)
								{
									AimTarget = objATK.gameObject;
								}
								else
								{
									AimTarget = info.target ;
								}

								if(GameDefines._isDebugAIStrategy)
								{
									LogManager.LogError("结果： ID:" + lastTactic + ",策略名：" + info.data.name + " 攻击者:" + attacker + " 目标:" + AimTarget);
								}
								return ;
							}
						}
					}
				}
			}
		}
		// Reached for analysis types other than 1, or when no part matched attackPos: the expanded
		// candidate is used unchanged.
		attacker = info.attacker  ;
		AimTarget = info.target ;
		bForceHighAttack = info.data.bForceHighAttack > 0 ;

		if(GameDefines._isDebugAIStrategy)
		{
			LogManager.LogError("结果： ID:" + lastTactic + ",策略名：" + info.data.name + " 攻击者:" + attacker + " 目标:" + AimTarget);
		}
    }

	private void FindTutorialAttacker()
	{
		if(GameConfige._stageType == StageType.Tutorial)
		{
			// Newbie data is looked up by Turns - 1, while the tactic table below is looked up by
			// Turns.
			DataStageNewbee data = TableStageNewbee.Instance.GetStageNewbeeData(GameConfige.stageID ,GameManager.Instance.Turns - 1 ) ;

			if(data != null)
			{
				// There is no break, so when several living objects share the ATKID, the last one
				// found becomes AimTarget.
				foreach(GameObject obj in GameManager.Instance._leftList)
				{
					foreach(ATKAndDamage objATK in obj.GetComponentsInChildren<ATKAndDamage>())
					{
						if(objATK.ATKID == data.aiTargetAtkID && objATK.Hp > 0)
						{
							AimTarget = objATK.gameObject ;
						}
					}
				}

				// The full posID is compared here, not posID % 100, and the last living match
				// wins.
				foreach(GameObject obj in GameManager.Instance._rightAnimalList)
				{
					if(obj.GetComponent<ATKAndDamage>().Hp > 0 && obj.GetComponent<ObjIndex>().posID == data.aiAttackerPosID)
					{
						attacker = obj ;
					}
				}
			}

			// Both scripted picks found means the turn is settled; otherwise the tactic-table path
			// below overwrites whatever was partly set.
			if(attacker != null && AimTarget != null)
			{
				return ;
			}

			// The tutorial table names at most one tactic id per turn.
			DataTutotialStageTabel tutorialData = TableTutotialStage.Instance.GetData(GameConfige.stageID);
			if(tutorialData.tactics.ContainsKey(GameManager.Instance.Turns))
			{
				//1. 先拿到指定数据
				DataAITactic targetAnalysisData = TableAITactic.Instance.GetData( tutorialData.tactics[GameManager.Instance.Turns] );
				//筛选策略
				List<AITacticInfo> filterTacticList = new List<AITacticInfo>();

				//目标检查
				foreach (GameObject obj in GameManager.Instance._rightAnimalList)
				{
					//是否满足攻击条件 非冰冻 非睡眠 缩小可以 有次数
					if(GameManager.Instance.CanAniamlAttack(obj))
					{
						//指定类型
						int objType = obj.GetComponent<ATKAndDamage>().GetObjTypeID();
						// Only animals of the tactic's type on the tactic's layer qualify.
						int currentLayer = (int)obj.GetComponent<ATKAndDamage>()._layer ;

						if( objType ==  targetAnalysisData.animalID
						   && targetAnalysisData.animalLayer == currentLayer)
						{
							// enemyRest is tested against the left side's living count, because
							// here the right side is always the one acting.
							if(targetAnalysisData.enemyRest.Contains(GameManager.Instance.LeftAliveAnimalCount))
							{
								filterTacticList.Add(
									new AITacticInfo()
									{
										attacker = obj,
										data = new DataAITactic()
										{
											analysisStr = targetAnalysisData.analysisStr,
											analysisType = targetAnalysisData.analysisType,
											animalID = targetAnalysisData.animalID,
											animalLayer = targetAnalysisData.animalLayer,
											attackPos = targetAnalysisData.attackPos,
											bForceHighAttack = targetAnalysisData.bForceHighAttack,
											comboRate = targetAnalysisData.comboRate,
											enemyRest = targetAnalysisData.enemyRest,
											id = targetAnalysisData.id,
											name = targetAnalysisData.name,
											rate = targetAnalysisData.rate
										}
									}
								);
							}
						}
					}
				}

				// Formation id 1 is passed as the enemy formation, so type-1 tactics that name
				// another formation are filtered out.
				List<AITacticInfo> tacticInfoList = GetInfoList(filterTacticList ,GameManager.Instance._leftList ,1);

				if(tacticInfoList.Count > 0 )
				{
					// The first expanded candidate is taken outright; no weighting happens on this
					// path.
					AITacticInfo bestInfo = tacticInfoList[0];
					attacker = bestInfo.attacker;
					AimTarget = bestInfo.target ;
					bForceHighAttack = bestInfo.data.bForceHighAttack > 0 ;
					return ;
				}
			}
		}
		// Last resort: the setter stores the layer-and-weapon pick from GetAttacker, AimTarget is
		// not changed here, and high attack is turned off.
		Attacker = GetAttacker().gameObject ;
		bForceHighAttack = false;
	}

	/// <summary>
	/// Runs the scripted tutorial tactic path without the newbie-data lookup. When the stage is not
	/// a tutorial or nothing matches, it falls back to GetAttacker.
	/// </summary>
	private void FindStageAttcker()
	{
		if(GameConfige._stageType == StageType.Tutorial)
		{
			DataTutotialStageTabel tutorialData = TableTutotialStage.Instance.GetData(GameConfige.stageID);
			if(tutorialData.tactics.ContainsKey(GameManager.Instance.Turns))
			{
				//1. 先拿到指定数据
				DataAITactic targetAnalysisData = TableAITactic.Instance.GetData( tutorialData.tactics[GameManager.Instance.Turns] );
				//筛选策略
				List<AITacticInfo> filterTacticList = new List<AITacticInfo>();
				//目标检查
				foreach (GameObject obj in GameManager.Instance._rightAnimalList)
				{
					//是否满足攻击条件 非冰冻 非睡眠 缩小可以 有次数
					if(GameManager.Instance.CanAniamlAttack(obj))
					{
						//指定类型
						int objType = obj.GetComponent<ATKAndDamage>().GetObjTypeID();
						int currentLayer = (int)obj.GetComponent<ATKAndDamage>()._layer ;

						if( objType ==  targetAnalysisData.animalID
						   && targetAnalysisData.animalLayer == currentLayer)
						{
							if(targetAnalysisData.enemyRest.Contains(GameManager.Instance.LeftAliveAnimalCount))
							{
								filterTacticList.Add(
									new AITacticInfo()
									{
										attacker = obj,
										data = new DataAITactic()
										{
											analysisStr = targetAnalysisData.analysisStr,
											analysisType = targetAnalysisData.analysisType,
											animalID = targetAnalysisData.animalID,
											animalLayer = targetAnalysisData.animalLayer,
											attackPos = targetAnalysisData.attackPos,
											bForceHighAttack = targetAnalysisData.bForceHighAttack,
											comboRate = targetAnalysisData.comboRate,
											enemyRest = targetAnalysisData.enemyRest,
											id = targetAnalysisData.id,
											name = targetAnalysisData.name,
											rate = targetAnalysisData.rate
										}
									}
								);
							}
						}
					}
				}
				List<AITacticInfo> tacticInfoList = GetInfoList(filterTacticList ,GameManager.Instance._leftList ,1);
				if(tacticInfoList.Count > 0 )
				{
					AITacticInfo bestInfo = tacticInfoList[0];
					attacker = bestInfo.attacker;
					AimTarget = bestInfo.target ;
					bForceHighAttack = bestInfo.data.bForceHighAttack > 0 ;
					return ;
				}
			}
		}
		Attacker = GetAttacker().gameObject ;
		bForceHighAttack = false;
	}

	/// <summary>
	/// 有敌方随机 有随机数
	/// </summary>
	/// <returns>The attacker.</returns>
	public Transform GetAttacker()
	{
		Transform attacker = null;
		
		// The client acts with the left list and any other role with the right list. The check
		// below then forces the right side outside PvP.
		List<GameObject> myLists = GameConfige._isClient ?  GameManager.Instance._leftList : GameManager.Instance._rightList;
		List<GameObject> enemyLists = GameConfige._isClient ?  GameManager.Instance._rightList : GameManager.Instance._leftList;

		if(!GameConfige._isPVP)
		{
			myLists = GameManager.Instance._rightList;
			enemyLists = GameManager.Instance._leftList ;
		}
		
		//动物的话 在最下层的才能攻击 存储在这里
		List<AnimalATKAndDamage> animalATKList = new List<AnimalATKAndDamage>();
		// Only animals that CanAniamlAttack accepts can be chosen.
		for(int i = 0 ; i < myLists.Count ; i++)
		{
			if(GameManager.Instance.CanAniamlAttack(myLists[i]))
			{
                animalATKList.Add (myLists[i].GetComponent<AnimalATKAndDamage>() );
			}
		}

		List<AnimalATKAndDamage> targetATKList = new List<AnimalATKAndDamage>();
		for (int i = 0; i < enemyLists.Count; i++)
		{
			if(enemyLists[i].GetComponent<AnimalATKAndDamage>() && enemyLists[i].GetComponent<AnimalATKAndDamage>().Hp > 0)
			{
				targetATKList.Add(enemyLists[i].GetComponent<AnimalATKAndDamage>());
			}

		}

		List<StringATKAndDamage> stringATKList = new List<StringATKAndDamage>();
		for (int i = 0; i < enemyLists.Count; i++)
		{
			if(enemyLists[i].GetComponent<StringATKAndDamage>())
			{
				stringATKList.Add(enemyLists[i].GetComponent<StringATKAndDamage>());
			}
		}

		List<knotATKAndDamage > knotATKList = new List<knotATKAndDamage>();
		for (int i = 0; i < enemyLists.Count; i++)
		{
			knotATKAndDamage[] tempList = enemyLists[i].GetComponentsInChildren<knotATKAndDamage>();

			knotATKList.AddRange(tempList);
		}

		// Counts only living animal objects on the enemy side; this count picks the weapon weight
		// column further down.
		int enemyAliveAnimalCount = targetATKList.Count;

		// Starts at Int32.MinValue so the first capable animal always sets the layer.
		int maxLayerValue = Int32.MinValue ;

		//找出 精灵所到达的最下层数
		for(int i = 0 ; i < animalATKList.Count ; i++)
		{
			if(maxLayerValue < (int)animalATKList[i]._layer)
			{
				maxLayerValue = (int)animalATKList[i]._layer;
			}
		}

	    //这里该技能是本回合通用的 
		List<AnimalATKAndDamage> maxLayerATKAndDamageList = new List<AnimalATKAndDamage>();
		// Only animals on the largest _layer value compete for the pick.
		for(int i = 0 ; i < animalATKList.Count ; i++)
		{
			if((int)animalATKList[i]._layer == maxLayerValue)
			{
				maxLayerATKAndDamageList.Add(animalATKList[i]);
			}
		}

		AnimalATKAndDamage result = null;

		int resultWeaponID = 0;

		DataWeapons weaponTableData = null ;


		// More than two living enemy animals selects large_num_enemy_weight, e.g. 3 enemies use it
		// and 2 use small_num_enemy_weight. Strict > keeps the first of equal weights.
		if(enemyAliveAnimalCount > 2)
		{
			int weaponMaxValue = Int32.MinValue ;
			for(int i = 0; i < maxLayerATKAndDamageList.Count ; i++)
			{
				weaponTableData = TableWeapons.Instance.GetData(maxLayerATKAndDamageList[i].GetComponent<AnimalATKAndDamage>().WeaponID) ;
				if(weaponMaxValue < weaponTableData.large_num_enemy_weight)
				{
					result = maxLayerATKAndDamageList[i];
					weaponMaxValue = weaponTableData.large_num_enemy_weight;
					resultWeaponID = (int)weaponTableData.id ;
				}
			}
		}
		else
		{
			int weaponMaxValue = Int32.MinValue ;
			for(int i = 0; i < maxLayerATKAndDamageList.Count ; i++)
			{
				weaponTableData = TableWeapons.Instance.GetData(maxLayerATKAndDamageList[i].GetComponent<AnimalATKAndDamage>().WeaponID) ;
				if(weaponMaxValue < weaponTableData.small_num_enemy_weight)
				{
					result = maxLayerATKAndDamageList[i];
					weaponMaxValue = weaponTableData.small_num_enemy_weight;
					resultWeaponID = (int)weaponTableData.id ;
				}
			}

		}

		// The local result shadows the class field, so this method only returns its pick; callers
		// decide whether to store it.
		attacker = result.transform ;

		return attacker ;
	}

	/// <summary>
	/// Returns 10 for an attacker under BuffType.山羊之力 unless its type is 10003 or 10007; every
	/// other case returns 1.
	/// </summary>
	private float GetShanYangCoe(GameObject attacker)
	{
		int attackerType = attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID();
		if(attackerType != 10003 && attackerType != 10007  )
		{
			if(GameManager.Instance.IsObjGetBuff(attacker,BuffType.山羊之力))
			{
				return 10.0f ;
			}
		}
		return 1f ;
	}

	private float GetXingXingCoe(GameObject attacker)
	{
		int attackerType = attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID();
		// For type 10018 the factor is 5^level / 100, using the remaining count of BuffType.猩猩之力
		// as level: level 0 gives 0.01, 2 gives 0.25 and 3 gives 1.25.
		if(attackerType == 10018)
		{
			int level = 0;
			level = GameManager.Instance.GetBuffRest(attacker,BuffType.猩猩之力);

			return Mathf.Pow(5f,level) * 0.01f;
		}
		return 1f ;
	}

	/// <summary>
	/// 用我的剩余动物数量来判断是否加大对狮子的攻击
	/// </summary>
	/// <returns>The coe C.</returns>
	/// <param name="target">Target.</param>
	/// <param name="myAliveAniCounts">My alive ani counts.</param>
	private float GetAttackQiECOE(GameObject target ,int myAliveAniCounts)
	{
		// Returns 20 when the target is a type-10007 animal and the acting side has three or fewer
		// living animals; otherwise 1.
		AnimalATKAndDamage targetAtk = target.GetComponent<AnimalATKAndDamage>();
		if(targetAtk && targetAtk.GetObjTypeID() == 10007 && myAliveAniCounts <= 3 )
		{
			return 20.0f ;
		}
		return 1f ;
	}

	/// <summary>
	/// 传入第二三连击 尽量避免 
	/// </summary>
	/// <returns>The shi zi coe.</returns>
	/// <param name="attacker">Attacker.</param>
	private float GetShiZiCoe(GameObject attacker)
	{
		// A type-10019 attacker that already has AttackTimes above zero is weighted down to 0.02.
		int attackerType = attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID();
		if(attackerType == 10019)
		{
			int attackTimes = attacker.GetComponent<AnimalATKAndDamage>().AttackTimes;
			if(attackTimes > 0)
			{
				return 0.02f ;
			}
		}
		return 1f;
	}

	/// <summary>
	/// 传入第二三连击 尽量避免 
	/// </summary>
	/// <returns>The tu zi coe.</returns>
	/// <param name="target">Target.</param>
	private float GetTuZiCOE(GameObject target)
	{
		// Targets of type 10017 are weighted down to 0.2; non-animal targets always get 1.
		AnimalATKAndDamage targetAtk = target.GetComponent<AnimalATKAndDamage>();
		if(targetAtk != null)
		{
			int type = targetAtk.GetObjTypeID();
			if(type == 10017)
			{
				return 0.2f;
			}
		}
		return 1f;
	}

	/// <summary>
	/// 获取当前目标单位 可能会造成的costCoe 最后用来计算当前伤害比重 也可以用来反映当前体力总和之类的数据
	/// </summary>
	/// <returns>The target cost coe.</returns>
	/// <param name="obj">Object.</param>
	private float GetTargetCostCoe(GameObject obj)
	{
		// Targets with no children listed in _ChildrenList are neutral.
		List<Transform> transformList = obj.GetComponent<ATKAndDamage>()._ChildrenList;

		if(transformList.Count == 0)
		{
			return 1f;
		}

		float targetHp = obj.GetComponent<ATKAndDamage>().Hp;

		float childrenHp = 0f ;
		foreach(Transform tras in transformList)
		{
			// Only living children that carry AnimalATKAndDamage add to the sum.
			if(tras != null && tras.GetComponent<AnimalATKAndDamage>() && tras.GetComponent<AnimalATKAndDamage>().Hp > 0)
			{
				childrenHp += tras.GetComponent<ATKAndDamage>().Hp ;
			}
		}

		// Squared ratio of living children's Hp to the target's Hp: children worth 100 under a 50
		// Hp target give (100/50)^2 = 4, and all-dead children give 0.
		float result = Mathf.Pow(childrenHp / targetHp, 2.0f);
		return result;
	}

	/// <summary>
	/// 获取当前攻击者阵型内种族数量占比
	/// </summary>
	/// <returns>The coe.</returns>
	/// <param name="myAnimalList">My animal list.</param>
	private Dictionary<int,float> GetTypeCoeDic(List<GameObject> myAnimalList)
	{
		//多少个种族 存种族数目
		Dictionary<int ,int> animalTypeCountDic = new Dictionary<int,int>();
		
		// Counts attack-capable animals per type, skipping disabled ones, so a type with two ready
		// animals counts 2.
		for(int i = 0; i < myAnimalList.Count ; i++)
		{
			//当前动物是禁用状态 跳出此次循环
			if(!GameManager.Instance.CanAniamlAttack(myAnimalList[i]))
			{
				continue ;
			}

			int objTypeID = myAnimalList[i].GetComponent<ATKAndDamage>().GetObjTypeID(false);
			if(animalTypeCountDic.ContainsKey(objTypeID))
			{
				animalTypeCountDic[objTypeID] ++;
			}
			else
			{
				animalTypeCountDic.Add(objTypeID,1);
			}
		}

		//种族系数 默认100% 的话获取当前表格的值
		//存储器 存储此种族下四种目标类型的加成
		Dictionary<int,Dictionary<ObjType,float>> animalTypeBonusChargeDic = new Dictionary<int, Dictionary<ObjType, float>>();

		foreach(KeyValuePair<int,int> kvp in animalTypeCountDic)
		{
			int typeID = kvp.Key;
			DataAnimals data = TableAnimals.Instance.GetData(typeID);

			Dictionary<ObjType,float> typeCoeDic = new Dictionary<ObjType, float>();

			// Each type's four table coefficients are scaled by how many of its animals are ready.
			typeCoeDic.Add(ObjType.Animal,data.ai_tactic_coe_to_animal * kvp.Value);
			typeCoeDic.Add(ObjType.Board,data.ai_tactic_coe_to_board * kvp.Value);
			typeCoeDic.Add(ObjType.Knot,data.ai_tactic_coe_to_knot * kvp.Value);
			typeCoeDic.Add(ObjType.Rope,data.ai_tactic_coe_to_rope * kvp.Value);

			animalTypeBonusChargeDic.Add(typeID,typeCoeDic);
		}

		//获取当前4个目标的总值
		Dictionary<ObjType,float> objTypeCoeAddUpDic = new Dictionary<ObjType, float>();

		// Sums each ObjType column over all types, giving the side's total leaning toward animals,
		// boards, knots and ropes.
		foreach(KeyValuePair<int,Dictionary<ObjType,float>> kvp in animalTypeBonusChargeDic)
		{
			ObjType objType = ObjType.Rope ;
			if(objTypeCoeAddUpDic.ContainsKey(objType))
			{
				objTypeCoeAddUpDic[objType] += kvp.Value[objType];
			}
			else
			{
				objTypeCoeAddUpDic.Add(objType,kvp.Value[objType]);
			}

			objType = ObjType.Knot ;
			if(objTypeCoeAddUpDic.ContainsKey(objType))
			{
				objTypeCoeAddUpDic[objType] += kvp.Value[objType];
			}
			else
			{
				objTypeCoeAddUpDic.Add(objType,kvp.Value[objType]);
			}

			objType = ObjType.Board ;
			if(objTypeCoeAddUpDic.ContainsKey(objType))
			{
				objTypeCoeAddUpDic[objType] += kvp.Value[objType];
			}
			else
			{
				objTypeCoeAddUpDic.Add(objType,kvp.Value[objType]);
			}

			objType = ObjType.Animal ;
			if(objTypeCoeAddUpDic.ContainsKey(objType))
			{
				objTypeCoeAddUpDic[objType] += kvp.Value[objType];
			}
			else
			{
				objTypeCoeAddUpDic.Add(objType,kvp.Value[objType]);
			}
		}


		//计算四个目标的 最终加成
		Dictionary<int,float> typeResultCoeBounsDic = new Dictionary<int, float>();

		// Each type's factor is the dot product of its scaled vector with the column totals. One
		// type with count 2 and coefficients (1, 0.5, 0, 0) gives vector (2, 1, 0, 0), totals (2,
		// 1, 0, 0) and factor 2·2 + 1·1 = 5.
		foreach(KeyValuePair<int,Dictionary<ObjType,float>> kvp in animalTypeBonusChargeDic)
		{
			int typeID = kvp.Key;

			Dictionary<ObjType,float> objCoeDic = kvp.Value;

			typeResultCoeBounsDic.Add(typeID,objCoeDic[ObjType.Animal] * objTypeCoeAddUpDic[ObjType.Animal]
			                          + objCoeDic[ObjType.Board] * objTypeCoeAddUpDic[ObjType.Board]
			                          + objCoeDic[ObjType.Knot] * objTypeCoeAddUpDic[ObjType.Knot]
			                          + objCoeDic[ObjType.Rope] * objTypeCoeAddUpDic[ObjType.Rope]
			                          );
		}
		return typeResultCoeBounsDic;

	}

	/// <summary>
	/// Expands each filtered tactic into zero or more candidates, each holding a concrete target
	/// and its own DataAITactic copy. Rows whose analysis type is not 1 to 5 produce nothing.
	/// </summary>
	private List<AITacticInfo> GetInfoList(List<AITacticInfo> datalist , List<GameObject>enemyList , int enemyFormationID)
	{
		List<AITacticInfo> list = new List<AITacticInfo>();
		foreach (AITacticInfo info in datalist)
		{
			// Type 1 tests every enemy object against a five-field rule in analysisStr.
			if (info.data.analysisType == 1)
			{
				//enemy 的话 只找有需求的地方 同一个屏幕顶层数值最大的为对准攻击的敌人
				foreach (GameObject target in enemyList )
				{
					// Field layout: required formation (0 or less means any), layer (negative
					// means any), ObjType of the part to hit, required type id (0 or less means
					// any) and an Hp threshold.
					int formationID = info.data.analysisStr[0] ;
					int pos = info.data.analysisStr[1] ;
					ObjType posType = (ObjType)info.data.analysisStr[2] ;
					int posObjID = info.data.analysisStr[3];
					int bounsValue = info.data.analysisStr[4];

					// Even turns use the right side's average level and odd turns the left's;
					// level 11 gives (11 + 9) / 10 = 2.0, so a threshold of 30 becomes 60.
					float playerLevelWeight = (GameManager.Instance.Turns % 2 == 0) ? (PlayerData.Instance.GetRightAverageLevel() + 9) / 10.0f : (PlayerData.Instance.GetLeftAverageLevel() + 9) / 10.0f;
					
					// The threshold is reread from analysisStr for each target, so the scaling
					// does not build up across the loop.
					bounsValue = (int)(playerLevelWeight * bounsValue);

					if(formationID > 0)
					{
						if(enemyFormationID != formationID)
						{
							continue ;
						}
					}

					//如果类型的话 例如5个类型
					if(posObjID > 0)
					{
						// Objects without ATKAndDamage are compared by ObjIndex.typeID; objects
						// with it are compared by their object type id.
						ATKAndDamage find = target.GetComponent<ATKAndDamage>();

						//没有atk的话就是木板 绳子 结 则只与自己当前的typeID进行对比 是绳子结的话就是这个条件不吻合
						//atk的话继续往下判断
						if(!find)
						{
							if(posObjID != target.GetComponent<ObjIndex>().typeID)
							{
								continue;
							}
						}
						else
						{
							//atk的话 这里的posVal就应该指代动物ID了
							if(posObjID != find.GetObjTypeID())
							{
								continue ;
							}
						}
					}

					if (posType == ObjType.Animal)
					{
						if (target.GetComponent<AnimalATKAndDamage>())
						{
							// Effective Hp: frozen or sleeping gives 0, so the target can never
							// pass; banana or the snake weapon gives 1; shrunken gives half.
							float posValue = target.GetComponent<ATKAndDamage>().Hp;
							if ( GameManager.Instance.IsObjGetBuff(target,BuffType.冰块)
								|| GameManager.Instance.IsObjGetBuff(target, BuffType.睡眠))
							{
								posValue = 0;
							}
							else if (GameManager.Instance.IsObjGetBuff(target, BuffType.香蕉)
							         || GameManager.Instance.IsObjGetBuff(target, BuffType.毒蛇武器))
							{
								posValue = 1 ;
							}
							else if(GameManager.Instance.IsObjGetBuff(target, BuffType.缩小)){
								posValue /= 2.0f;
							}

							// A positive threshold means at most that value, a negative one at
							// least its magnitude, and zero any positive value. With -40, Hp 50
							// passes and Hp 30 fails.
							bool meetTheRequirements = posValue > 0 && (( bounsValue > 0 && posValue <= bounsValue) 
							                                            || (bounsValue < 0 && posValue >= -bounsValue)
							                                            || (bounsValue == 0));
							if(meetTheRequirements)
							{
								// The layer must match unless pos is negative, and reflecting
								// animals are never proposed.
								if(pos < 0 || (pos == (int)target.GetComponent<ATKAndDamage>()._layer))
								{
									//是否处于反弹状态
									if(!GameManager.Instance.IsObjGetBuff(target,BuffType.反弹) && !GameManager.Instance.IsObjGetBuff(target,BuffType.乌龟反弹))
									{
										list.Add(new AITacticManager.AITacticInfo()
										         {
											attacker = info.attacker,
											target = target,
											data = new DataAITactic()
											{
												analysisStr = info.data.analysisStr,
												analysisType = info.data.analysisType,
												animalID = info.data.animalID,
												animalLayer = info.data.animalLayer,
												attackPos = info.data.attackPos,
												bForceHighAttack = info.data.bForceHighAttack,
												comboRate = info.data.comboRate,
												enemyRest = info.data.enemyRest,
												id = info.data.id,
												name = info.data.name,
												rate = info.data.rate
											}
										});
									}
								}
							}
						}
					}
					else if (posType == ObjType.Rope)
					{
						StringATKAndDamage targetATKAndDamge = target.GetComponent<StringATKAndDamage>() ;
						if(targetATKAndDamge != null)
						{
							float posValue = targetATKAndDamge.Hp ;
							//绳子上挂有猴子则血量加倍
							if(targetATKAndDamge.GetObjTypeID() == 10006)
							{
								// Type-10006 ropes count as sturdier on the upper layers: Hp 20 on
								// layer 0 becomes 30, which fails a threshold of 25.
								if((int)targetATKAndDamge._layer == 0)
								{
									posValue *= 1.5f;
								}
								else if((int)targetATKAndDamge._layer == 1)
								{
									posValue *= 1.25f;
								}
							}
							else if(targetATKAndDamge.GetObjTypeID() == 10012 
							        && info.attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID() == 10006)
							{
								// A type-10012 rope counts double when the acting animal is type
								// 10006.
								posValue *= 2f;
							}

							bool meetTheRequirements = posValue > 0 && (( bounsValue > 0 && posValue <= bounsValue) 
							                                            || (bounsValue < 0 && posValue >= -bounsValue)
							                                            || (bounsValue == 0));

							if(meetTheRequirements)
							{
								//绳子这里 如果是普通绳子可能需要继续判断是否有目标动物在绳子上
								if(pos < 0 ||(pos == (int)targetATKAndDamge._layer)) 
								{
									//绳子这里不检查反弹之类的 比较有普通绳子 半岛绳子 铠甲绳子 强化绳子之分
									if(targetATKAndDamge.HasAnimal())
									{
										// Ropes skip the reflect check but must carry an animal.
										list.Add(new AITacticManager.AITacticInfo()
										         {
											attacker = info.attacker,
											target = target,
											data = new DataAITactic()
											{
												analysisStr = info.data.analysisStr,
												analysisType = info.data.analysisType,
												animalID = info.data.animalID,
												animalLayer = info.data.animalLayer,
												attackPos = info.data.attackPos,
												bForceHighAttack = info.data.bForceHighAttack,
												comboRate = info.data.comboRate,
												enemyRest = info.data.enemyRest,
												id = info.data.id,
												name = info.data.name,
												rate = info.data.rate
											}
										});
									}
								}
							}
						}
					}
					//绳子掉了 0 1 层 （比如有两条绳子 玩家移动到最下层 此时全半岛墙）
					else if (posType == ObjType.Board)
					{
						//校验目标身上的木板是否满足
						BoardATKAndDamage[] boardList = target.GetComponentsInChildren<BoardATKAndDamage>();
						
						// Every board under the object is tried with the same Hp scaling as ropes.
						foreach(BoardATKAndDamage board in boardList)
						{
							float posValue = board.Hp ;
							
							if(board.GetObjTypeID() == 10006)
							{
								if((int)board._layer == 0)
								{
									posValue *= 1.5f;
								}
								else if((int)board._layer == 1)
								{
									posValue *= 1.25f;
								}
							}
							else if(board.GetObjTypeID() == 10012 
							        && info.attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID() == 10006)
							{
								posValue *= 2f;
							}
							
							//这里的posVal 不用检查小于0的情况了 目前只发生在猴子或者猴子矮子连击里面
							//猴子血量乘 判断处显示 下一次预计剩余血量
							//绳子上有猴子 结束猴子的话 播放猴子攻击
							bool meetTheRequirements =  posValue > 0 && (( bounsValue > 0 && posValue <= bounsValue) 
							                                             || (bounsValue < 0 && posValue >= -bounsValue)
							                                             || (bounsValue == 0));
							if(meetTheRequirements)
							{
								if (pos < 0 || (pos == (int)board._layer ))
								{
									if(board.HasAnimal())
									{
										list.Add(new AITacticManager.AITacticInfo()
										         {
											attacker = info.attacker,
											target = board.gameObject,
											data = new DataAITactic()
											{
												analysisStr = info.data.analysisStr,
												analysisType = info.data.analysisType,
												animalID = info.data.animalID,
												animalLayer = info.data.animalLayer,
												attackPos = info.data.attackPos,
												bForceHighAttack = info.data.bForceHighAttack,
												comboRate = info.data.comboRate,
												enemyRest = info.data.enemyRest,
												id = info.data.id,
												name = info.data.name,
												rate = info.data.rate
											}
										});
										// At most one board per enemy object becomes a candidate:
										// the first in child order that passes.
										break;
									}
								}
							}
						}
					}
					//绳子掉了 0 1 层 （比如有两条绳子 玩家移动到最下层 此时全半岛墙）
					else if (posType == ObjType.Knot)
					{
						// Only the first knot under the object is considered.
						knotATKAndDamage knot = target.GetComponentInChildren<knotATKAndDamage>();

						if(knot)
						{
							float posValue = knot.Hp ;
							
							if(knot.GetObjTypeID() == 10006)
							{
								if((int)knot._layer == 0)
								{
									posValue *= 1.5f;
								}
								else if((int)knot._layer == 1)
								{
									posValue *= 1.25f;
								}
							}
							else if(knot.GetObjTypeID() == 10012 
							        && info.attacker.GetComponent<ATKAndDamage>().GetObjTypeID() == 10006)
							{
								posValue *= 2f;
							}
							
							//这里的posVal 不用检查小于0的情况了 目前只发生在猴子或者猴子矮子连击里面
							//猴子血量乘 判断处显示 下一次预计剩余血量
							//绳子上有猴子 结束猴子的话 播放猴子攻击
							bool meetTheRequirements =  posValue > 0 && (( bounsValue > 0 && posValue <= bounsValue) 
							                                             || (bounsValue < 0 && posValue >= -bounsValue)
							                                             || (bounsValue == 0));
							bool isEasyModel = false;
							// A type-10004 attacker skips knots whose DaZuiHuaLevel has reached
							// the layer's threshold: 4 on layer 0, 2 on layer 1, 1 on layer 2.
							if(info.attacker.GetComponent<AnimalATKAndDamage>().GetObjTypeID() == 10004)
							{
								if( (knot.DaZuiHuaLevel >= 4 && (int)knot._layer == 0) 
								  || (knot.DaZuiHuaLevel >= 2 && (int)knot._layer == 1)
								  || (knot.DaZuiHuaLevel >= 1 && (int)knot._layer == 2))
								{
									isEasyModel = true ;
								}
							}

							if(meetTheRequirements && !isEasyModel)
							{
								if (pos < 0 || (pos == (int)knot._layer ))
								{
									if(knot.HasAnimal())
									{
										list.Add(new AITacticManager.AITacticInfo()
										         {
											attacker = info.attacker,
											target = knot.gameObject,
											data = new DataAITactic()
											{
												analysisStr = info.data.analysisStr,
												analysisType = info.data.analysisType,
												animalID = info.data.animalID,
												animalLayer = info.data.animalLayer,
												attackPos = info.data.attackPos,
												bForceHighAttack = info.data.bForceHighAttack,
												comboRate = info.data.comboRate,
												enemyRest = info.data.enemyRest,
												id = info.data.id,
												name = info.data.name,
												rate = info.data.rate
											}
										});
									}
								}
							}
						}
					}
				}
			}
			else if (info.data.analysisType == 2)
			{
				//第二类策略 瞄准最后攻击者
				if(playerLastAttacker != null && playerLastAttacker.GetComponent<ATKAndDamage>().Hp > 0 && !GameManager.Instance.IsObjGetBuff(playerLastAttacker,BuffType.反弹) && !GameManager.Instance.IsObjGetBuff(playerLastAttacker,BuffType.乌龟反弹)
				   && this._检查需要屏蔽的策略类型2至4(info.attacker ,playerLastAttacker , enemyList , enemyFormationID))
				{
					// Type 2 proposes the last animal that attacked this side, once, if it is
					// alive, not reflecting and passes the formation veto.
					list.Add(new AITacticManager.AITacticInfo()
					         {
						attacker = info.attacker,
						target = playerLastAttacker,
						data = new DataAITactic()
						{
							analysisStr = info.data.analysisStr,
							analysisType = info.data.analysisType,
							animalID = info.data.animalID,
							animalLayer = info.data.animalLayer,
							attackPos = info.data.attackPos,
							bForceHighAttack = info.data.bForceHighAttack,
							comboRate = info.data.comboRate,
							enemyRest = info.data.enemyRest,
							id = info.data.id,
							name = info.data.name,
							rate = info.data.rate
						}
					});
				}
			}
			else if (info.data.analysisType == 4)
			{
				//第四类策略 瞄准对方剩余体力最高的目标动物
				float hpResultValue = -1 ;
				
				GameObject resultObj = null;
				// Type 4 seeks the living, non-reflecting enemy animal with the highest effective
				// Hp.
				foreach(GameObject gameObj in enemyList)
				{
					if(gameObj.GetComponent<AnimalATKAndDamage>() && gameObj.GetComponent<ATKAndDamage>().Hp > 0)
					{
						float hpValue = gameObj.GetComponent<ATKAndDamage>().Hp ;

						// The positional bonus is added before the buff overrides, so a frozen or
						// sleeping animal still drops to 0.
						hpValue  += this.GetPosAddHPRate(enemyFormationID , gameObj.GetComponent<ObjIndex>().posID);

						if ( GameManager.Instance.IsObjGetBuff(gameObj,BuffType.冰块)
						    || GameManager.Instance.IsObjGetBuff(gameObj, BuffType.睡眠))
						{
							hpValue = 0;
						}
						else if (GameManager.Instance.IsObjGetBuff(gameObj, BuffType.香蕉)
						         || GameManager.Instance.IsObjGetBuff(gameObj, BuffType.毒蛇武器))
						{
							hpValue = 1 ;
						}
						else if(GameManager.Instance.IsObjGetBuff(gameObj, BuffType.缩小)){
							hpValue /= 2.0f;
						}

						// Strict > keeps the first of equal values, and the negative start makes
						// the first eligible animal the initial pick. In formation 1, Hp 40 at
						// posID 8 (90) beats Hp 80 at posID 5 (80).
						if(hpValue > hpResultValue || hpResultValue < 0)
						{
							//是否处于反弹状态
							if(!GameManager.Instance.IsObjGetBuff(gameObj,BuffType.反弹) && !GameManager.Instance.IsObjGetBuff(gameObj,BuffType.乌龟反弹))
							{
								hpResultValue = hpValue ;
								resultObj = gameObj;
							}
						}
					}
				}

				// The single winner must still pass the formation veto, or this tactic yields no
				// candidate.
				if(resultObj != null && this._检查需要屏蔽的策略类型2至4(info.attacker ,resultObj , enemyList , enemyFormationID))
				{
					list.Add(new AITacticManager.AITacticInfo()
					         {
						attacker = info.attacker,
						target = resultObj,
						data = new DataAITactic()
						{
							analysisStr = info.data.analysisStr,
							analysisType = info.data.analysisType,
							animalID = info.data.animalID,
							animalLayer = info.data.animalLayer,
							attackPos = info.data.attackPos,
							bForceHighAttack = info.data.bForceHighAttack,
							comboRate = info.data.comboRate,
							enemyRest = info.data.enemyRest,
							id = info.data.id,
							name = info.data.name,
							rate = info.data.rate
						}
					});
				}

			}
			else if (info.data.analysisType == 3)
			{
				//第三类策略 瞄准对方剩余体力最少的目标动物
				
				float hpResultValue = -1 ;
				
				GameObject resultObj = null;
				// Type 3 mirrors type 4 for the lowest effective Hp, without positional bonus, so
				// frozen or sleeping animals (value 0) are preferred.
				foreach(GameObject gameObj in enemyList)
				{
					if(gameObj.GetComponent<AnimalATKAndDamage>() && gameObj.GetComponent<ATKAndDamage>().Hp > 0)
					{
						float hpValue = gameObj.GetComponent<ATKAndDamage>().Hp ;

						if ( GameManager.Instance.IsObjGetBuff(gameObj,BuffType.冰块)
						    || GameManager.Instance.IsObjGetBuff(gameObj, BuffType.睡眠))
						{
							hpValue = 0;
						}
						else if (GameManager.Instance.IsObjGetBuff(gameObj, BuffType.香蕉)
						         || GameManager.Instance.IsObjGetBuff(gameObj, BuffType.毒蛇武器))
						{
							hpValue = 1 ;
						}
						else if(GameManager.Instance.IsObjGetBuff(gameObj, BuffType.缩小)){
							hpValue /= 2.0f;
						}
						
						// Strict < keeps the first of equal lows.
						if(hpValue < hpResultValue || hpResultValue < 0)
						{
							//是否处于反弹状态
							if(!GameManager.Instance.IsObjGetBuff(gameObj,BuffType.反弹) && !GameManager.Instance.IsObjGetBuff(gameObj,BuffType.乌龟反弹))
							{
								hpResultValue = hpValue ;
								resultObj = gameObj;
							}
						}
					}
				}

				if(resultObj != null && this._检查需要屏蔽的策略类型2至4(info.attacker ,resultObj , enemyList , enemyFormationID))
				{
					list.Add(new AITacticManager.AITacticInfo()
					         {
						attacker = info.attacker,
						target = resultObj,
						data = new DataAITactic()
						{
							analysisStr = info.data.analysisStr,
							analysisType = info.data.analysisType,
							animalID = info.data.animalID,
							animalLayer = info.data.animalLayer,
							attackPos = info.data.attackPos,
							bForceHighAttack = info.data.bForceHighAttack,
							comboRate = info.data.comboRate,
							enemyRest = info.data.enemyRest,
							id = info.data.id,
							name = info.data.name,
							rate = info.data.rate
						}
					});
				}
			}
			else if (info.data.analysisType == 5)
			{
				//第五类策略 瞄准对方种族数量最多的目标动物
				int animalTypeMax = 0 ;
				// Type 5 targets the species with the most living members. The pick is the member
				// that first pushes the running count above the previous best, and a count of 1
				// never qualifies. For types A, B, A, B, B, the third object is picked at count 2,
				// then the fifth at count 3.
				Dictionary<int,int> animalTypeCount = new Dictionary<int, int>();
				GameObject resultObj = null;
				foreach(GameObject gameObj in enemyList)
				{
					AnimalATKAndDamage animalAtk = gameObj.GetComponent<AnimalATKAndDamage>() ;
					if(animalAtk && animalAtk.Hp > 0)
					{
						int animalType = animalAtk.GetObjTypeID(false);
						
						if(animalTypeCount.ContainsKey(animalType))
						{
							animalTypeCount[animalType] ++;
						}
						else
						{
							animalTypeCount.Add(animalType,1);
						}
						
						// Reflecting members are skipped without raising animalTypeMax, so a later
						// member of the same species can still be picked at that count.
						if((animalTypeMax == 0 || animalTypeCount[animalType] > animalTypeMax ) )
						{
							//是否处于反弹状态
							if(!GameManager.Instance.IsObjGetBuff(gameObj,BuffType.反弹) && !GameManager.Instance.IsObjGetBuff(gameObj,BuffType.乌龟反弹) && animalTypeCount[animalType] > 1)
							{
								animalTypeMax = animalTypeCount[animalType];
								
								resultObj = gameObj;
							}
						}
					}
				}
				
				// Unlike types 2 to 4, this pick is not passed through the formation veto.
				if(resultObj != null)
				{
					list.Add(new AITacticManager.AITacticInfo()
					         {
						attacker = info.attacker,
						target = resultObj,
						data = new DataAITactic()
						{
							analysisStr = info.data.analysisStr,
							analysisType = info.data.analysisType,
							animalID = info.data.animalID,
							animalLayer = info.data.animalLayer,
							attackPos = info.data.attackPos,
							bForceHighAttack = info.data.bForceHighAttack,
							comboRate = info.data.comboRate,
							enemyRest = info.data.enemyRest,
							id = info.data.id,
							name = info.data.name,
							rate = info.data.rate
						}
					});
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Flat Hp bonus used by type 4, looked up by formation and exact posID; unknown formations or
	/// positions add 0. For example, formation 2 at posID 2 adds 50.
	/// </summary>
	private int GetPosAddHPRate(int enemyFormationID , int enemyPosID)
	{
		if(enemyFormationID == 1)
		{
			switch(enemyPosID)
			{
			case 8: return 50 ;
			case 9: return 40 ;
			case 12: return 30 ;
			case 2:  return 20 ;
			case 5: return 0 ;
			case 1: return 10 ;
			}
		}
		else if(enemyFormationID == 2)
		{
			switch(enemyPosID)
			{
			case 8: return 30 ;
			case 9: return 20 ;
			case 12: return 10 ;
			case 2:  return 50 ;
			case 5: return 0 ;
			case 1: return 40 ;
			}
		}
		else if(enemyFormationID == 3)
		{
			switch(enemyPosID)
			{
			case 8: return 40 ;
			case 9: return 30 ;
			case 12: return 20 ;
			case 2: return 10 ;
			case 5: return 50 ;
			case 1: return 0 ;
			}
		}
		return 0 ;
	}

	/// <summary>
	/// One candidate move: the acting animal, its chosen target (still null until GetInfoList fills
	/// it) and a per-candidate tactic copy whose rate is overwritten during weighting.
	/// </summary>
	public class AITacticInfo
	{
		public DataAITactic data ;
		public GameObject attacker ;
		public GameObject target ;
	}
}
