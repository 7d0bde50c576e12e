/*
 * Runs the player's hand interactions in a kitchen scene. Each frame it casts a short ray from the
 * main camera. From what the ray hits and what the hand holds, it shows the hand, knife or trash
 * prompt in GM.Inst. It also performs an action once TakeIt, CutItOff or TrashIt has raised a
 * request flag. The flags, isFullHand, objectInHand, trayInHand and the three sprinkle visuals are
 * shared by every block of RayCaster. The blocks run in a fixed order within one frame, so a block
 * sees hand state already changed by an earlier block in that frame. Many actions also advance
 * GM.Inst.currentStage and refresh the help text.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the player object. The hand can hold one of three things: an IngraCtrl in objectInHand,
/// a work tray in trayInHand, or a sprinkle shown by one of candyGo, cunjutGo or nutsGo. In the
/// last two cases objectInHand is null.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Camera transform assigned in Start. It gives both the origin and the direction of the
	/// interaction ray.
	/// </summary>
	private Transform rayPos;
	/// <summary>
	/// Reused as the Raycast output each frame. It is only meaningful inside the hit branch of
	/// RayCaster.
	/// </summary>
	private RaycastHit Hit;
	/// <summary>
	/// Raised by CutItOff and cleared only when a cuttable IngraCtrl is aimed at, so a press made
	/// while aiming elsewhere waits until such a target is hit.
	/// </summary>
	[SerializeField] private bool isCutting = false;
	/// <summary>
	/// Raised by TakeIt and used for picking up, placing and applying. It is cleared only by the
	/// block that acts on it, so it stays raised until some block matches.
	/// </summary>
	[SerializeField] private bool isTaking = false;
	/// <summary>
	/// True while anything is held, including a tray or a sprinkle with objectInHand null. Most
	/// placing blocks clear it together with objectInHand.
	/// </summary>
	[SerializeField] private bool isFullHand = false;
	/// <summary>
	/// Raised by TrashIt and cleared only when a trash target accepts what is in hand.
	/// </summary>
	[SerializeField] private bool isTrashing = false;
	/// <summary>
	/// Parent for held items. Picked-up objects are zeroed to it, and a picked-up tray is offset
	/// from it.
	/// </summary>
	[SerializeField] private Transform handPosition;
	/// <summary>
	/// Shown only while Animation runs. During that time sensor is hidden.
	/// </summary>
	public GameObject knife;
	public GameObject sensor;
	[SerializeField] private GameObject candyGo;
	[SerializeField] private GameObject cunjutGo;
	[SerializeField] private GameObject nutsGo;
	/// <summary>
	/// Null while the hand is empty, holds a tray or holds a sprinkle. Blocks that need an item
	/// test both isFullHand and this field.
	/// </summary>
	[SerializeField] private IngraCtrl objectInHand;
	private Transform trayInHand;
	/// <summary>
	/// Used only by MusicPlay.
	/// </summary>
	private AudioSource AS;
	[Header("Sounds")]
	public AudioClip[] clips;
	/// <summary>
	/// Requires a main camera. Camera.main is read once, so the camera must be tagged before this
	/// runs.
	/// </summary>
	void Start ()
	{
		rayPos = Camera.main.transform;
		
		AS = GetComponent<AudioSource> ();
		
		// Music comes from the shared AudioManager when one exists. Otherwise a local loop over
		// clips is started.
		if (AudioManager.Instance) {
			AudioManager.Instance.PlayMusic (1);
		} else {
			StartCoroutine (MusicPlay ());
		}
	}

	void Update ()
	{
		RayCaster();
	}

	/// <summary>
	/// Every target type is tested in one long sequence instead of an else-if chain. An object with
	/// several components, such as a Tray that also has the WorkTray tag, can therefore match more
	/// than one block in the same frame.
	/// </summary>
	private void RayCaster()
	{
		// Interaction reach is 1.5 units from the camera; when nothing is hit, the prompts are
		// cleared.
		if (Physics.Raycast(rayPos.position, rayPos.forward, out Hit, 1.5f))
		{
			// All prompts are switched off first on every hit. Only the blocks that match this
			// frame switch one back on, so a prompt never lingers after the aim moves to a
			// different object.
			if (GM.Inst.handGui.activeSelf)
			{
				GM.Inst.handGui.SetActive(false);
			}
			if (GM.Inst.knifeGui.activeSelf)
			{
				GM.Inst.knifeGui.SetActive(false);
			}
			if (GM.Inst.trashGui.activeSelf)
			{
				GM.Inst.trashGui.SetActive(false);
			}

			// May be null when the hit object has no IngraCtrl. Later blocks that read ingra first
			// test it or the component again.
			IngraCtrl ingra = Hit.transform.GetComponent<IngraCtrl>();

			// Glow is broadcast on every frame the object stays under the ray, not once.
			if (Hit.transform.GetComponent<Glower>()) {
				Hit.transform.gameObject.BroadcastMessage ("Glow");
			}

			if (ingra != null)
			{
				if (ingra.IngraType != GM.ObjectType.dough_quad)
				{
					if (!isFullHand)
					{
						// When an item is both handable and cuttable, the hand prompt wins and the
						// knife prompt is not shown.
						if (ingra.isHandable)
						{
							GM.Inst.handGui.SetActive(true);
						}	
						else if (ingra.isCuttable)
						{
							GM.Inst.knifeGui.SetActive(true);
						}
					}
					
					// Cutting works even while holding something, because only the prompt above
					// depends on isFullHand. Help then moves to stage 3.
					if (isCutting && ingra.isCuttable)
					{
						Debug.Log ("Нарезка");
						isCutting = false;
						Hit.transform.gameObject.BroadcastMessage("CutItOff");
						GM.Inst.currentStage = 3;
						GM.Inst.UpdateHelp();
					}
					
					// Pick-up makes the body kinematic so physics stops moving it, then snaps it
					// to the hand with zero local position and rotation. StoptCooking is called on
					// the new objectInHand.
					if(isTaking && ingra.isHandable && !isFullHand)
					{
						Debug.Log ("Взятие в руку");
						isTaking = false;
						Hit.transform.GetComponent<Rigidbody>().isKinematic = true;
						Hit.transform.SetParent(handPosition);
						Hit.transform.localPosition = Vector3.zero;
						Hit.transform.localEulerAngles = Vector3.zero;
						isFullHand = true;
						objectInHand = Hit.transform.GetComponent<IngraCtrl>();
						objectInHand.StoptCooking();
					}
				}
			}

			// Trashing is allowed for a held item not marked Undestroyable, or for a full hand
			// with no IngraCtrl, which means a tray or a sprinkle.
			if(Hit.transform.tag == "trash")
			{
				if( (isFullHand && objectInHand && objectInHand.Undestroyable == false) || (isFullHand && objectInHand == null) )
				{
					GM.Inst.trashGui.SetActive(true);
					if (isTrashing)
					{
						Debug.Log ("Кидаем в мусорку");
						isTrashing = false;
						isFullHand = false;
						if (objectInHand == null)
						{
							candyGo.SetActive(false);
							nutsGo.SetActive(false);
							cunjutGo.SetActive(false);
							if (trayInHand != null)
							{
								Destroy(handPosition.GetComponentInChildren<IngraCtrl>().gameObject);
								trayInHand.SetParent(GM.Inst.workTableT);
								trayInHand.localPosition = Vector3.zero;
								trayInHand.localRotation = Quaternion.identity;
								
								foreach(Collider iCol in trayInHand.GetComponentsInChildren<Collider>())
								{
									iCol.enabled = true;
								}
								
								trayInHand = null;
							}
						}
						else 
						{
							Destroy(objectInHand.gameObject);
						}

						objectInHand = null;
					}
				}
			}

			// The fryer only takes a held potato. The potato object is destroyed and Starter is
			// called on the fryer.
			if (Hit.transform.GetComponent<Fryer>())
			{
				if (isFullHand && objectInHand != null && objectInHand.IngraType == GM.ObjectType.potato)
				{
					GM.Inst.handGui.SetActive(true);
					if (isTaking)
					{
						isTaking = false;
						isFullHand = false;
						Destroy(objectInHand.gameObject);
						Hit.transform.GetComponent<Fryer>().Starter();
						objectInHand = null;
					}
				}
			}

			// An uncooked sausage is handed to a free Sausager slot and starts cooking there. The
			// object is kept and moved, not destroyed.
			if (Hit.transform.GetComponent<Sausager>())
			{
				if (isFullHand && objectInHand != null)
				{
					if (objectInHand.IngraType == GM.ObjectType.sausage)
					{
						if (Hit.transform.GetComponent<Sausager>().CheckFreePlace())
						{
							if (!objectInHand.isCooked)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									isTaking = false;
									isFullHand = false;
									Hit.transform.GetComponent<Sausager>().SetSausagePlace(objectInHand.transform);
									objectInHand.StartCooking ();
									objectInHand = null;
								}
							}
						}
					}
				}
			}

			// Cutlets and loaves go to separate stove slots. Each must be uncooked and have its
			// own slot free.
			if (Hit.transform.GetComponent<Stove>())
			{
				if (isFullHand && objectInHand != null)
				{
					if (objectInHand.IngraType == GM.ObjectType.cutlet)
					{
						if (Hit.transform.GetComponent<Stove>().CheckFreeCutletPlace())
						{
							if (!objectInHand.isCooked)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									isTaking = false;
									isFullHand = false;
									Hit.transform.GetComponent<Stove>().SetCutletPlace(objectInHand.transform);
									objectInHand.StartCooking ();
									objectInHand = null;
								}
							}
						}
					}
					// objectInHand is tested again because the cutlet branch above may have placed
					// the item and nulled it in this same frame.
					if (objectInHand != null && objectInHand.IngraType == GM.ObjectType.loaf)
					{
						if (Hit.transform.GetComponent<Stove>().CheckFreeLoafPlace())
						{
							if (!objectInHand.isCooked)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									isTaking = false;
									isFullHand = false;
									Hit.transform.GetComponent<Stove>().SetLoafPlace(objectInHand.transform);
									objectInHand.StartCooking ();
									objectInHand = null;
								}
							}
						}
					}
				}
			}

			// A held salad uses the same Sausager slot and cooking path as a sausage.
			if (Hit.transform.GetComponent<Sausager>())
			{
				if (isFullHand && objectInHand != null)
				{
					if (objectInHand.IngraType == GM.ObjectType.salad)
					{
						if (Hit.transform.GetComponent<Sausager>().CheckFreePlace())
						{
							if (!objectInHand.isCooked)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									isTaking = false;
									isFullHand = false;
									Hit.transform.GetComponent<Sausager>().SetSausagePlace(objectInHand.transform);
									objectInHand.StartCooking ();
									objectInHand = null;
								}
							}
						}
					}
				}
			}

			// Covers ordinary trays. Trays tagged WorkTray, ToolsTray or OrderTray are excluded
			// and have their own blocks.
			if (Hit.transform.GetComponent<Tray>())
			{
				if (isFullHand && objectInHand != null && !(Hit.transform.GetComponent<Tray>().CompareTag("WorkTray")) && !(Hit.transform.GetComponent<Tray>().CompareTag("ToolsTray")) && !(Hit.transform.GetComponent<Tray>().CompareTag("OrderTray")))
				{
					bool glassCheck;
					glassCheck = false;
					// glassCheck passes only when the item's being glass matches the tray's glass
					// flag. Example: a glass on a tray with glass false gives false, so no prompt.
					if (objectInHand.IngraType != GM.ObjectType.glass && Hit.transform.GetComponent<Tray> ().glass == false)
					{
						glassCheck = true;
					}
					if (objectInHand.IngraType == GM.ObjectType.glass && Hit.transform.GetComponent<Tray> ().glass == true)
					{
						glassCheck = true;
					}

					bool ketchupCheck;
					ketchupCheck = false;
					// ketchupCheck passes only when the item's being a sauce matches the tray's
					// ketchup flag. Example: sauce2 on a tray with ketchup false fails both tests
					// and stays false.
					if ((objectInHand.IngraType == GM.ObjectType.sauce1 || objectInHand.IngraType == GM.ObjectType.sauce2 || objectInHand.IngraType == GM.ObjectType.sauce3) && Hit.transform.GetComponent<Tray> ().ketchup == true)
					{
						ketchupCheck = true;
					}
					if ((objectInHand.IngraType != GM.ObjectType.sauce1 && objectInHand.IngraType != GM.ObjectType.sauce2 && objectInHand.IngraType != GM.ObjectType.sauce3) && Hit.transform.GetComponent<Tray> ().ketchup == false)
					{
						ketchupCheck = true;
					}

					if (glassCheck == true)
					{
						if (ketchupCheck == true)
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								Debug.Log ("Кладем ингридиент на поднос");
								isTaking = false;
								objectInHand.GetComponent<Rigidbody>().isKinematic = false;
								objectInHand.transform.SetParent(Hit.transform.GetComponent<Tray>().SP);
								// The item becomes non-kinematic and is dropped from 0.1 above SP
								// with a random horizontal offset of up to 0.1 on each axis. This
								// spreads the items on the tray.
								objectInHand.transform.position = Hit.transform.GetComponent<Tray>().SP.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f));
								
								if (ketchupCheck == true)
								{
									objectInHand.transform.localEulerAngles = Vector3.zero;
								}

								
								isFullHand = false;
								objectInHand = null;
							}
						}
					}
				}
			}

			// A WorkTray takes dough or a raw donut of any size, but only while its SP has no
			// children. It therefore holds one item at a time.
			if (Hit.transform.GetComponent<Tray>())
			{
				if (Hit.transform.CompareTag("WorkTray") && isFullHand && objectInHand != null)
				{
					if (objectInHand.IngraType == GM.ObjectType.dough || objectInHand.IngraType == GM.ObjectType.donutS_raw || objectInHand.IngraType == GM.ObjectType.donutM_raw || objectInHand.IngraType == GM.ObjectType.donutL_raw)
					{
						if (Hit.transform.GetComponent<Tray>().SP.childCount < 1)
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								if(objectInHand.IngraType != GM.ObjectType.dough)
								{
									Debug.Log ("Кладем пончики на поднос");
									if (GM.Inst.currentStage < 6)
									{
										GM.Inst.currentStage = 6;
										GM.Inst.UpdateHelp();
									}
									else 
									{
										GM.Inst.currentStage = 9;
										GM.Inst.UpdateHelp();
									}
								}
								else
								{
									Debug.Log ("Кладем тесто на поднос");
									GM.Inst.currentStage = 2;
									GM.Inst.UpdateHelp();
								}

								isTaking = false;
								objectInHand.GetComponent<Rigidbody>().isKinematic = false;
								objectInHand.transform.SetParent(Hit.transform.GetComponent<Tray>().SP);
								objectInHand.transform.position = Hit.transform.GetComponent<Tray>().SP.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f));
								isFullHand = false;
								// Dough placed here becomes cuttable but no longer handable, ready
								// for the knife. Donuts stay handable. spawnPoint records the
								// tray's SP.
								objectInHand.isHandable = (objectInHand.IngraType == GM.ObjectType.dough) ? false : true;
								objectInHand.isCuttable = (objectInHand.IngraType == GM.ObjectType.dough) ? true : false;
								objectInHand.spawnPoint = Hit.transform.GetComponent<Tray>().SP;
								objectInHand = null;
							}
						}
					}
				}
			}

			// Tools go back to fixed slots on the ToolsTray.
			if (Hit.transform.CompareTag("ToolsTray") && isFullHand && objectInHand != null)
			{
				if (objectInHand.IngraType == GM.ObjectType.injector_empty || objectInHand.IngraType == GM.ObjectType.injector_jam || objectInHand.IngraType == GM.ObjectType.injector_pozzy || objectInHand.IngraType == GM.ObjectType.injector_milk || objectInHand.IngraType == GM.ObjectType.formS || objectInHand.IngraType == GM.ObjectType.formM || objectInHand.IngraType == GM.ObjectType.formL)
				{
					GM.Inst.handGui.SetActive(true);
					if (isTaking)
					{
						Debug.Log ("Кладем инструмент на поднос");
						isTaking = false;
						objectInHand.GetComponent<Rigidbody>().isKinematic = false;
						// The slot is the child of SP whose name is the enum value's text.
						// Example: formM is looked up as a child named formM.
						Transform place = Hit.transform.GetComponent<Tray>().SP.Find(objectInHand.IngraType.ToString());
						objectInHand.transform.SetParent(place);
						objectInHand.transform.position = place.position;
						isFullHand = false;
						objectInHand = null;
					}
				}
			}

			// Branches for the hot dog: a long loaf first, then sauces, a cooked sausage and an
			// onion ring. Each branch after the loaf needs long_loaf already active.
			if (Hit.transform.GetComponent<HotDog>())
			{
				if (isFullHand && objectInHand != null)
				{
					if (objectInHand.IngraType == GM.ObjectType.long_Loaf)
					{
						// The held loaf is destroyed and the hot dog's own long_loaf object is
						// shown by SetLongLoaf instead.
						if (!Hit.transform.GetComponent<HotDog>().long_loaf.activeSelf)
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								isTaking = false;
								isFullHand = false;
								Hit.transform.GetComponent<HotDog>().SetLongLoaf();
								Destroy(objectInHand.gameObject);
								objectInHand = null;
							}
						}
					}

					if(objectInHand != null)
					{
						// A sauce needs a free ketchup place and CanAddKetchup to be true. The
						// sauce stays in hand after applying, because isFullHand and objectInHand
						// are left as they were. Only its type is added to HotDogFinalOrder.
						if (objectInHand.IngraType == GM.ObjectType.sauce1 || objectInHand.IngraType == GM.ObjectType.sauce2 || objectInHand.IngraType == GM.ObjectType.sauce3)
						{
							if (Hit.transform.GetComponent<HotDog>().CheckFreePlace(Hit.transform.GetComponent<HotDog>().ketchup))
							{
								if (Hit.transform.GetComponent<HotDog>().long_loaf.activeSelf)
								{
									if (Hit.transform.GetComponent<HotDog>().CanAddKetchup())
									{
										GM.Inst.handGui.SetActive(true);
										if (isTaking)
										{
											isTaking = false;
											Hit.transform.GetComponent<HotDog>().SetKetchupPlace(objectInHand.IngraType);
											GM.Inst.HotDogFinalOrder.Add(objectInHand.IngraType);


										}
									}
								}
							}
						}
					}

						if (objectInHand != null)
						{
						// Only a cooked sausage is accepted. It is handed over as a GameObject and
						// recorded in HotDogFinalOrder.
						if (objectInHand.IngraType == GM.ObjectType.sausage)
						{
							
								
									if (Hit.transform.GetComponent<HotDog>().CheckFreePlace(Hit.transform.GetComponent<HotDog>().sausage))
									{
										if (Hit.transform.GetComponent<HotDog>().long_loaf.activeSelf)
										{
											if (objectInHand.isCooked)
											{
												GM.Inst.handGui.SetActive(true);
												if (isTaking)
												{
													isTaking = false;
													isFullHand = false;
													Hit.transform.GetComponent<HotDog>().SetSausagePlace(objectInHand.gameObject);
													GM.Inst.HotDogFinalOrder.Add(objectInHand.IngraType);
													objectInHand = null;

												}
											}
										}
									}
								
						}
						}
					
					if(objectInHand != null)
					{
						//Если в руке луковица
						if (objectInHand.IngraType == GM.ObjectType.onion_circle)
						{
							//Если есть свободное место на хотдоге под луковицу
							if (Hit.transform.GetComponent<HotDog>().CheckFreePlace(Hit.transform.GetComponent<HotDog>().onion))
							{
								//И в этом хотдоге есть длинный батон 
								if (Hit.transform.GetComponent<HotDog>().long_loaf.activeSelf)
								{
									//Активируем кнопку 
									GM.Inst.handGui.SetActive(true);
									if (isTaking)
									{
										isTaking = false;
										isFullHand = false;
										Hit.transform.GetComponent<HotDog>().SetOnionPlace(objectInHand.gameObject);
										GM.Inst.HotDogFinalOrder.Add(objectInHand.IngraType);
										objectInHand = null;
									}
								}
							}
						}
					}

				}
					}

			// The burger is built in three phases keyed on ingraSP.childCount: a cooked loaf when
			// it is empty, cooked ingredients while it holds 1 to 5, and a closing loaf at 6.
			if (Hit.transform.GetComponent<Gamburger>())
			{
				if (isFullHand && objectInHand != null)
				{
					Gamburger burger = Hit.transform.GetComponent<Gamburger>();
					//Если в руке хлеб
					if(objectInHand != null)
					{
						// A cooked loaf as the bottom layer is not added to BurgerFinalOrder.
						if (objectInHand.IngraType == GM.ObjectType.loaf && objectInHand.isCooked == true)
						{
							//Если на гамбургере нет ингредиентов
							if (burger.ingraSP.childCount == 0)
							{
								//Активируем кнопку действия
								GM.Inst.handGui.SetActive(true);

								//При нажатии кнопки
								if (isTaking)
								{
									isTaking = false;
									isFullHand = false;
									burger.AddIngra(objectInHand.gameObject);
									objectInHand = null;
								}
							}
						}
					}

					//Если в руке готовый ингредиент
					if(objectInHand != null)
					{
						// Example: with 3 layers and a cooked cutlet in hand, the cutlet is added
						// and recorded in BurgerFinalOrder. A cooked loaf also matches here and is
						// added without being recorded.
						if (objectInHand.isCooked == true && (objectInHand.IngraType == GM.ObjectType.onion_circle || objectInHand.IngraType == GM.ObjectType.cheese || objectInHand.IngraType == GM.ObjectType.tomato || objectInHand.IngraType == GM.ObjectType.salad || objectInHand.IngraType == GM.ObjectType.cutlet || objectInHand.IngraType == GM.ObjectType.loaf))
						{
							//И не 6ой ингредиент
							if (burger.ingraSP.childCount != 0 && burger.ingraSP.childCount < 6)
							{
								//И гамбургер не готов
								if (!burger.isFinished)
								{
									GM.Inst.handGui.SetActive(true);

									if (isTaking)
									{
										isTaking = false;
										isFullHand = false;
										burger.AddIngra(objectInHand.gameObject);
										// Loaves are kept out of BurgerFinalOrder, so the list
										// holds only the fillings.
										if (objectInHand.IngraType != GM.ObjectType.loaf)
										{
											GM.Inst.BurgerFinalOrder.Add(objectInHand.IngraType);
										}
										objectInHand = null;
									}
								}
							}
						}
					}

					//Если в руке хлеб
					if(objectInHand != null)
					{
						// The closing loaf is taken at exactly 6 layers. It has no isCooked test,
						// and isFinished must still be false.
						if (objectInHand.IngraType == GM.ObjectType.loaf)
						{
							//И 6-ой ингредиент уже положен
							if (burger.ingraSP.childCount != 0 && burger.ingraSP.childCount == 6)
							{
								//И гамбургер не готов
								if (!burger.isFinished)
								{
									GM.Inst.handGui.SetActive(true);

									if (isTaking)
									{
										isTaking = false;
										isFullHand = false;
										burger.AddIngra(objectInHand.gameObject);
										if (objectInHand.IngraType != GM.ObjectType.loaf)
										{
											GM.Inst.BurgerFinalOrder.Add(objectInHand.IngraType);
										}
										objectInHand = null;
									}
								}
						}
						}
					}

				}
			}


			// The Drinker takes a glass or drink1 to drink5 while its own transform has fewer than
			// 2 children.
			if (Hit.transform.GetComponent<Drinker>())
			{
				if (isFullHand && objectInHand)
				{
					if (objectInHand.IngraType == GM.ObjectType.glass || objectInHand.IngraType == GM.ObjectType.drink1 || objectInHand.IngraType == GM.ObjectType.drink2 || objectInHand.IngraType == GM.ObjectType.drink3 || objectInHand.IngraType == GM.ObjectType.drink4 || objectInHand.IngraType == GM.ObjectType.drink5)
					{
						if (Hit.transform.GetComponent<Drinker> ().transform.childCount < 2)
						{
							GM.Inst.handGui.SetActive(true);
							
							if (isTaking)
							{
								isTaking = false;
								isFullHand = false;
								Hit.transform.GetComponent<Drinker>().AddIngra(objectInHand.gameObject);
								objectInHand = null;
							}
						}
					}
				}
			}

			

			// The buyer is used with an empty hand. A press calls BuyIngras.
			if (Hit.transform.GetComponent<Buyer>())
			{
				if (isFullHand == false)
				{
					GM.Inst.handGui.SetActive(true);
					if (isTaking)
					{
						isTaking = false;
						Hit.transform.GetComponent<Buyer>().BuyIngras();
						objectInHand = null;
					}	
				}
			}

			// buttonCheck only decides whether the prompt shows. The press below does not consult
			// it and calls CheckDonutOrder whenever the hand is empty.
			if (Hit.transform.GetComponent<FinishOrder>())
			{
				if (isFullHand == false)
				{
					bool buttonCheck;
					buttonCheck = false;

					// isBurger selects which GM permission flag applies, burger or hot dog.
					if (Hit.transform.GetComponent<FinishOrder> ().isBurger && GM.Inst.canPushOrderBurgerBtn == true)
					{
						buttonCheck = true;
					}
					if (Hit.transform.GetComponent<FinishOrder> ().isBurger == false && GM.Inst.canPushOrderHotdogBtn == true)
					{
						buttonCheck = true;
					}

					if (buttonCheck == true)
					{
						GM.Inst.handGui.SetActive(true);
					}
					//Проверяем все пончики на выходе из линии как только кликнули
					if(isTaking)
					{
						isTaking = false;
						Hit.transform.GetComponent<FinishOrder>().CheckDonutOrder();
						objectInHand = null;
					}
				}
			}

			if (Hit.transform.GetComponent<FinishPotato>())
			{
				// It takes fewer than 2 potatoes, for the prompt and the press alike.
				if (isFullHand && objectInHand != null && objectInHand.IngraType == GM.ObjectType.ready_potato)
				{
					if (Hit.transform.childCount < 2)
					{
						GM.Inst.handGui.SetActive(true);
					}

					if (isTaking && Hit.transform.childCount < 2)
					{
						isTaking = false;
						isFullHand = false;
						// AddPotato receives the potato object itself, and the hand is emptied.
						Hit.transform.GetComponent<FinishPotato>().AddPotato(objectInHand.gameObject);
						objectInHand = null;
					}
				}
			}

			// A form held over a dough_quad cuts shapes from it. The form is returned to its place
			// before Cut runs.
			if (ingra != null)
			{
				if (ingra.IngraType == GM.ObjectType.dough_quad)
				{
					if (isFullHand && objectInHand != null)
					{
						if (objectInHand.IngraType == GM.ObjectType.formS || objectInHand.IngraType == GM.ObjectType.formM || objectInHand.IngraType == GM.ObjectType.formL)
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								Debug.Log("Применяем формочку на тесто");
								isTaking = false;
								GM.Inst.ReturnTool (objectInHand);
								// Form sizes map to Cut codes: formS gives 0, formM gives 1, and
								// anything else reaching here (formL) keeps the default 2.
								int formType = 2;
								if (objectInHand.IngraType == GM.ObjectType.formS)
								{
									formType = 0;
								}
								else if (objectInHand.IngraType == GM.ObjectType.formM)
								{
									formType = 1;
								}
								ingra.Cut (formType);
								isFullHand = false;
								objectInHand = null;
								GM.Inst.currentStage = 4;
								GM.Inst.UpdateHelp();
							}
						}
					}
				}
			}

			// With an empty hand, a WorkTray whose first SP child is a raw donut that is neither
			// burnt nor cooked can be picked up as a whole tray.
			if (Hit.transform.CompareTag("WorkTray"))
			{
				if (isFullHand == false)
				{
					IngraCtrl iC = (Hit.transform.GetComponent<Tray>().SP.childCount > 0) ? Hit.transform.GetComponent<Tray>().SP.GetChild(0).GetComponent<IngraCtrl>() : null;
					if (iC)
					{
						if (iC.IngraType == GM.ObjectType.donutS_raw || iC.IngraType == GM.ObjectType.donutM_raw || iC.IngraType == GM.ObjectType.donutL_raw)
						{
							if (iC.isBurnt == false && iC.isCooked == false)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									Debug.Log ("Взятие в руку подноса");
									isTaking = false;
									// The tray's parent and all its children become kinematic and
									// lose their colliders, so the carried tray is not moved by
									// physics and does not catch the ray.
									foreach(Rigidbody iRb in Hit.transform.parent.GetComponentsInChildren<Rigidbody>())
									{
										iRb.isKinematic = true;
									}
									foreach(Collider iCol in Hit.transform.parent.GetComponentsInChildren<Collider>())
									{
										iCol.enabled = false;
									}
									trayInHand = Hit.transform.parent;
									Hit.transform.parent.SetParent(handPosition);
									// The tray is held 0.35 to the right of the hand and tilted 35
									// degrees about the x axis. objectInHand stays null, so the
									// held-tray blocks look it up through handPosition and
									// trayInHand.
									Hit.transform.parent.localPosition =  Vector3.zero + Vector3.right * 0.35f;
									Hit.transform.parent.localEulerAngles = new Vector3 (35, 0, 0);
									isFullHand = true;
									objectInHand = null;
								}
							}
						}
					}
				}
			}

			// A carried tray is put on the stove. The first IngraCtrl under the hand must be
			// neither cooked nor burnt.
			if (Hit.transform.GetComponent<Stove>())
			{
				if(isFullHand && handPosition.GetComponentInChildren<Tray>() != null)
				{
					if (Hit.transform.GetComponent<Stove>().CheckFreeCutletPlace())
					{
						if (!handPosition.GetComponentInChildren<IngraCtrl>().isCooked && !handPosition.GetComponentInChildren<IngraCtrl>().isBurnt && trayInHand != null)
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								Debug.Log("Суем поднос с пончиками на плиту");
								isTaking = false;
								isFullHand = false;
								handPosition.GetComponentInChildren<IngraCtrl>().StartCooking ();
								handPosition.GetComponentInChildren<IngraCtrl>().isHandable = true;
								// The tray is returned to the work table and its colliders
								// re-enabled before SetCutletPlace reads the item through
								// trayInHand. trayInHand must therefore be cleared only after that
								// call. Help moves to stage 5.
								trayInHand.SetParent(GM.Inst.workTableT);
								trayInHand.localPosition = Vector3.zero;
								trayInHand.localRotation = Quaternion.identity;
								
								foreach(Collider iCol in trayInHand.GetComponentsInChildren<Collider>())
								{
									iCol.enabled = true;
								}

								Hit.transform.GetComponent<Stove>().SetCutletPlace(trayInHand.GetComponentInChildren<IngraCtrl>().transform);
								objectInHand = null;
								trayInHand = null;
								GM.Inst.currentStage = 5;
								GM.Inst.UpdateHelp();
							}
						}
					}
				}
			}

			// Covers a single uncooked raw donut carried directly rather than on a tray. Its
			// colliders are re-enabled before it takes the cutlet slot.
			if (Hit.transform.GetComponent<Stove>())
			{
				if (isFullHand && objectInHand != null && objectInHand.isCooked == false && objectInHand.isBurnt == false)
				{
					if (objectInHand.IngraType == GM.ObjectType.donutL_raw || objectInHand.IngraType == GM.ObjectType.donutM_raw || objectInHand.IngraType == GM.ObjectType.donutS_raw)
					{
						if (Hit.transform.GetComponent<Stove>().CheckFreeCutletPlace())
						{
							GM.Inst.handGui.SetActive(true);
							if (isTaking)
							{
								Debug.Log("Суем пончики на плиту");
								isTaking = false;
								isFullHand = false;
								objectInHand.StartCooking ();
								foreach(Collider iCol in objectInHand.GetComponentsInChildren<Collider>())
								{
									iCol.enabled = true;
								}
								Hit.transform.GetComponent<Stove>().SetCutletPlace(objectInHand.transform);
								objectInHand = null;
							}
						}
					}
				}
			}

			if (ingra != null)
			{
				if (isFullHand && objectInHand != null)
				{
					// Filled injectors are accepted too, so a filled injector can draw again and
					// take on a different filling type.
					if (objectInHand.IngraType == GM.ObjectType.injector_empty || objectInHand.IngraType == GM.ObjectType.injector_milk || objectInHand.IngraType == GM.ObjectType.injector_jam || objectInHand.IngraType == GM.ObjectType.injector_pozzy)
					{
						if (ingra.IngraType == GM.ObjectType.milk || ingra.IngraType == GM.ObjectType.jam || ingra.IngraType == GM.ObjectType.pozzy)
						{
							if (ingra.fillAmount > 0)
							{
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									Debug.Log ("Применяем шприц на банку");
									isTaking = false;

									// Each draw uses one dose from the jar. The injector's
									// condition code is 1 for milk, 2 for jam and 3 for pozzy, and
									// its type is set to match.
									ingra.ChangeFillAmount(ingra.fillAmount - 1);
									switch (ingra.IngraType)
									{
									case GM.ObjectType.milk:
										objectInHand.ChangeCondition (1);
										objectInHand.IngraType = GM.ObjectType.injector_milk;
										break;
									case GM.ObjectType.jam:
										objectInHand.ChangeCondition (2);
										objectInHand.IngraType = GM.ObjectType.injector_jam;
										break;
									case GM.ObjectType.pozzy:
										objectInHand.ChangeCondition (3);
										objectInHand.IngraType = GM.ObjectType.injector_pozzy;
										break;
									default:
										objectInHand.ChangeCondition (0);
										objectInHand.IngraType = GM.ObjectType.injector_milk;
										break;
									}
								}
							}
						}
					}
				}
			}

			// A filled injector applied to a cooked donut sets the filling, then resets the
			// injector to empty and returns it to the tools tray. Help moves to stage 7.
			if (ingra != null)
			{
				//Впрыскиваем шприцем начинку в пончик
				if (isFullHand && objectInHand != null)
				{
					//Если в руке шприц
					if (objectInHand.IngraType == GM.ObjectType.injector_milk || objectInHand.IngraType == GM.ObjectType.injector_jam || objectInHand.IngraType == GM.ObjectType.injector_pozzy)
					{
						//Если смотрим на пончик
						if (ingra.IngraType == GM.ObjectType.donutL_raw || ingra.IngraType == GM.ObjectType.donutM_raw || ingra.IngraType == GM.ObjectType.donutS_raw)
						{
							//Если пончик готов
							if (ingra.isCooked)
							{
								//Активируем кнопку действия
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									Debug.Log ("Применяем шприц на пончик");

									isTaking = false;

									//Определяем, какую начинку надо попршыскать
									switch (objectInHand.IngraType)
									{
									// Filling codes differ from the injector's condition codes:
									// milk gives 2, jam gives 3 and pozzy gives 1.
									case GM.ObjectType.injector_milk:
										ingra.ChangeFilling (2);
										break;
									case GM.ObjectType.injector_jam:
										ingra.ChangeFilling (3);
										break;
									case GM.ObjectType.injector_pozzy:
										ingra.ChangeFilling (1);
										break;
									}

									//Возвращаем шприц в начальное состояние
									objectInHand.IngraType = GM.ObjectType.injector_empty;
									objectInHand.ChangeCondition (0);

									//Возвращаем шприц на исходную
									GM.Inst.ReturnTool (objectInHand);

									objectInHand = null;
									isFullHand = false;
									GM.Inst.currentStage = 7;
									GM.Inst.UpdateHelp();
								}
							}
						}
					}
				}
			}

			// A cooked donut held over a topping jar with doses left is dropped at the jar's
			// spawnPoint. Its colliders are re-enabled and it falls under physics.
			if (Hit.transform.GetComponent<IngraCtrl>() != null)
			{
				//Если смотрим на банку с покрытием
				if (ingra.IngraType == GM.ObjectType.glaze_top || ingra.IngraType == GM.ObjectType.chocolate_top || ingra.IngraType == GM.ObjectType.jam_top)
				{
					//Если рука занята
					if (isFullHand && objectInHand != null)
					{
						//Если в руке пончик
						if (objectInHand.IngraType == GM.ObjectType.donutL_raw || objectInHand.IngraType == GM.ObjectType.donutM_raw || objectInHand.IngraType == GM.ObjectType.donutS_raw)
						{
							if (objectInHand.isCooked)
							{
								//Если в банке покрытия есть еще доза
								if(ingra.fillAmount > 0)
								{
									//Активируем кнопки действия
									GM.Inst.handGui.SetActive(true);

									//При нажатии
									if (isTaking)
									{
										Debug.Log ("Суем пончики в заливку");
										//Включаем их колайдеры
										isTaking = false;
										foreach(Collider iCol in objectInHand.GetComponentsInChildren<Collider>())
										{
											iCol.enabled = true;
										}

										objectInHand.GetComponent<Rigidbody>().isKinematic = false;
										objectInHand.transform.SetParent(ingra.spawnPoint);
										objectInHand.transform.position = ingra.spawnPoint.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f));

										// Topping codes are 1 for chocolate, 2 for glaze and 3 for
										// jam. The jar then loses one dose, and help moves to
										// stage 8.
										switch (ingra.IngraType)
										{
										case GM.ObjectType.chocolate_top:
											objectInHand.ChangeTopping (1);
											break;
										case GM.ObjectType.glaze_top:
											objectInHand.ChangeTopping (2);
											break;
										case GM.ObjectType.jam_top:
											objectInHand.ChangeTopping (3);
											break;
										default:
											objectInHand.ChangeTopping (0);
											break;
										}

										ingra.ChangeFillAmount(ingra.fillAmount - 1);

										objectInHand = null;
										isFullHand = false;
										GM.Inst.currentStage = 8;
										GM.Inst.UpdateHelp();
									}
								}
							}
						}
					}
				}
			}

			// Sprinkles can only be taken with an empty hand, while help is exactly at stage 9.
			// The hand then counts as full with objectInHand null.
			if (Hit.transform.GetComponent<IngraCtrl>() != null)
			{
				//Если в руке НЕТ посыпки
				if (isFullHand == false)
				{
					//Если смотрим на баночку с посыпкой
					if (ingra.IngraType == GM.ObjectType.nuts || ingra.IngraType == GM.ObjectType.candy || ingra.IngraType == GM.ObjectType.cunjut)
					{
						//Если в банке есть посыпка
						if(ingra.fillAmount > 0 && GM.Inst.currentStage == 9)
						{
							GM.Inst.handGui.SetActive(true);
							//Если нажата кнопка
							if (isTaking)
							{
								Debug.Log ("Взятие в руку посыпки");
								isTaking = false;
								//Уменшаем кол-во посыпки в банке
								ingra.ChangeGrits(ingra.fillAmount - 1);
								//Выключаем все посыпки в руке
								nutsGo.SetActive(false);
								candyGo.SetActive(false);
								cunjutGo.SetActive(false);

								//Переключаем посыпку которую в руке
								switch (ingra.IngraType)
								{
								case GM.ObjectType.nuts:
									nutsGo.SetActive(true);
									break;
								case GM.ObjectType.candy:
									candyGo.SetActive(true);
									break;
								case GM.ObjectType.cunjut:
									cunjutGo.SetActive(true);
									break;
								}

								isFullHand = true;
								objectInHand = null;
							}
						}
					}
				}
			}

			// objectInHand being null, with one of the sprinkle visuals active, is how a held
			// sprinkle is told apart from a held tool.
			if (Hit.transform.GetComponent<IngraCtrl>() != null)
			{
				//Если в руке посыпка, а НЕ инструмент
				if (isFullHand && objectInHand == null)
				{
					//И посыпка в руке
					if (candyGo.activeSelf || cunjutGo.activeSelf || nutsGo.activeSelf)
					{
						//И смотрим на пончик
						if (ingra.IngraType == GM.ObjectType.donutL_raw || ingra.IngraType == GM.ObjectType.donutM_raw || ingra.IngraType == GM.ObjectType.donutS_raw)
						{
							//И он готов
							if (ingra.isCooked)
							{
								//Открываем кнопки в руки
								GM.Inst.handGui.SetActive(true);
								if (isTaking)
								{
									Debug.Log ("Применяем посыпку на пончик");
									isTaking = false;
									// Sprinkle codes are 2 for candy, 1 for cunjut and 3 for nuts.
									// Each active visual is turned off as it is applied, and help
									// moves to stage 10.
									if (candyGo.activeSelf)
									{
										ingra.ChangeGritsOnDonut (2);
										candyGo.SetActive (false);
									}
									if (cunjutGo.activeSelf)
									{
										ingra.ChangeGritsOnDonut (1);
										cunjutGo.SetActive (false);
									}
									if (nutsGo.activeSelf)
									{
										ingra.ChangeGritsOnDonut (3);
										nutsGo.SetActive (false);
									}

									objectInHand = null;
									isFullHand = false;
									GM.Inst.currentStage = 10;
									GM.Inst.UpdateHelp();
								}
							}
						}
					}
				}
			}

			if (Hit.transform.CompareTag("OrderTray"))
			{
				if (isFullHand && objectInHand != null)
				{
					// Drinks are picked out by the range drink1 to drink8 of GM.ObjectType, so
					// reordering that enum changes which items count.
					if( objectInHand.IngraType >= GM.ObjectType.drink1 && objectInHand.IngraType <= GM.ObjectType.drink8 )
					{
						GM.Inst.handGui.SetActive(true);
						if (isTaking)
						{
							isTaking = false;
							Debug.Log ("Кладем напиток на поднос");
							objectInHand.GetComponent<Rigidbody>().isKinematic = false;
							// Drinks go to the OrderTray's SPGlass point instead of SP. Rotation
							// is reset, then the drink drops with a small random offset.
							objectInHand.transform.SetParent(Hit.transform.GetComponent<Tray>().SPGlass);
							objectInHand.transform.localRotation = Quaternion.identity;
							objectInHand.transform.position = Hit.transform.GetComponent<Tray>().SPGlass.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f));
							isFullHand = false;
							objectInHand = null;

						}
					}
				}
			}

			// The second if is the whole body of the first. Donuts are chosen by the enum range
			// donutS_raw to donutL_raw, so the same enum-order caution applies, and only cooked
			// donuts qualify.
			if(Hit.transform.CompareTag("OrderTray") && isFullHand && objectInHand != null)
			if( objectInHand.IngraType >= GM.ObjectType.donutS_raw && objectInHand.IngraType <= GM.ObjectType.donutL_raw && objectInHand.isCooked)
			{
				GM.Inst.handGui.SetActive(true);
				if(isTaking)
				{
					isTaking = false;
					Debug.Log ("Кладем пончик на поднос");
					objectInHand.GetComponent<Rigidbody>().isKinematic = false;
					// Cooked donuts go to the OrderTray's SP with reset rotation and a random
					// offset of up to 0.1.
					objectInHand.transform.SetParent(Hit.transform.GetComponent<Tray>().SP);
					objectInHand.transform.localRotation = Quaternion.identity;
					objectInHand.transform.position = Hit.transform.GetComponent<Tray>().SP.position + new Vector3(Random.Range(-0.1f, 0.1f), 0.1f, Random.Range(-0.1f, 0.1f));
					isFullHand = false;
					objectInHand = null;
				}
			}
		}
		else
		{
			// With nothing within reach all three prompts are hidden. Any pending request flag
			// stays raised.
			GM.Inst.handGui.SetActive(false);
			GM.Inst.knifeGui.SetActive(false);
			GM.Inst.trashGui.SetActive(false);
		}
	}

	/// <summary>
	/// Empty virtual hook that a subclass can override. Nothing in this class calls it.
	/// </summary>
	protected virtual void move()
	{
	}

	/// <summary>
	/// The cut request is raised at once, while the knife animation runs on its own for 0.5
	/// seconds.
	/// </summary>
	public void CutItOff()
	{
		isCutting = true;
		StartCoroutine(Animation());
	}

	/// <summary>
	/// Only raises the request. The next RayCaster pass that finds a matching target performs the
	/// action and clears it.
	/// </summary>
	public void TakeIt()
	{
		isTaking = true;
	}

	public void TrashIt()
	{
		isTrashing = true;
	}

	/// <summary>
	/// The sensor is hidden and the knife shown for 0.5 seconds, then both are restored.
	/// </summary>
	IEnumerator Animation()
	{
		knife.SetActive(true);
		knife.GetComponent<Animator>().Play("KnifeAnimation");
		sensor.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		sensor.SetActive(true);
		knife.SetActive(false);
	}

	/// <summary>
	/// Plays random clips forever, waiting each clip's length before picking the next. clips must
	/// hold at least one clip, because the integer Random.Range picks an index from 0 to Length
	/// minus 1.
	/// </summary>
	IEnumerator MusicPlay ()
	{
		while (true) 
		{
			AS.clip = clips [Random.Range (0, clips.Length)];
			AS.Play ();
			yield return new WaitForSeconds(AS.clip.length);
		}
	}
}
