/*
 * Shows the details of one character. It keeps its own cache of instantiated, disabled display
 * copies keyed by charactorName and moves the chosen copy to showPos. It then fills the name,
 * intro, growth stats, attack speed, main property and up to four skill buttons. The copy shown
 * before is parked 2000 units along x and set idle. RandomPlayAni plays either a one-second run or
 * a single attack on the shown copy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class BaikePanel : MonoBehaviour
{
		public Transform showPos;
		public Text chaName;
		public Text chaIntro;
		public PropertyRect strengthUp;
		public PropertyRect agilityUp;
		public PropertyRect intelligenceUp;
		public PropertyRect attackSpeed;
		public PropertyRect mainProperty;
		public BaikeSkillBtt[] skillBtts = new BaikeSkillBtt[4];
		public BaikeSkillInfoPanel skillInfoPanel;
		public BaikeHeroList heroList;

		/// <summary>
		/// This cache is separate from the static one in BaikeHeroList, and copies made here are
		/// released only through this panel.
		/// </summary>
		public Dictionary<string, BaseCharactor> chas = new Dictionary<string, BaseCharactor> ();
		[System.NonSerialized]
		public BaseCharactor
				currentCha;

		public void Init ()
		{
				heroList.Init ();
		}

		public void UpdateCha (BaseCharactor chaPre)
		{
				if (currentCha != null)
				{
						Vector3 pos = currentCha.transform.position;
						pos.x += 2000f;
						currentCha.transform.position = pos;
						currentCha.behaviour.Idle ();
				}

				// chaPre may already be a cached copy, since Show passes currentCha back in; its
				// name still finds the cache entry.
				if (chas.ContainsKey (chaPre.charactorName))
				{
						currentCha = chas [chaPre.charactorName];
				} else
				{
						currentCha = Instantiate (chaPre) as BaseCharactor;
						chas.Add (currentCha.charactorName, currentCha);
						currentCha.healthBar.Hide ();
						currentCha.enableCharactor = false;
				}

				currentCha.gameObject.SetActive (true);
				currentCha.transform.position = showPos.position;
				chaName.text = currentCha.alias;
				chaIntro.text = currentCha.tipDescription;
				strengthUp.SetProperty (currentCha.property.upStrength + string.Empty);
				agilityUp.SetProperty (currentCha.property.upAgligity + string.Empty);
				intelligenceUp.SetProperty (currentCha.property.upIntelligence + string.Empty);
				// Attack speed is attacks per second rounded to one decimal: an interval of 0.75
				// gives 1.333…, shown as 1.3.
				attackSpeed.SetProperty (System.Math.Round (1f / currentCha.property.baseAttackInterval, 1) + string.Empty);
				mainProperty.SetProperty (currentCha.property.charactorType + string.Empty);

				// Buttons beyond the character's skill count get null, which hides their icon.
				for (int i = 0; i < skillBtts.Length; i++)
				{
						if (i < currentCha.skillManager.skills.Count)
						{
								skillBtts [i].SetSkill (currentCha.skillManager.skills [i]);
						} else
						{
								skillBtts [i].SetSkill (null);
						}
				}
		}

		public void Show ()
		{
				gameObject.SetActive (true);

				if (currentCha != null)
				{
						UpdateCha (currentCha);
				}
		}

		public void Hide ()
		{
				if (currentCha != null)
				{
						Release (currentCha.charactorName);
				}

				gameObject.SetActive (false);
		}

		public void RandomPlayAni ()
		{
				if (currentCha != null)
				{
						// Random.Range with int bounds excludes the max, so n is 0 or 1.
						int n = Random.Range (0, 2);
						switch (n)
						{
						case (0):
								// Stopping by name first keeps two run coroutines from
								// overlapping. The attack case also stops a pending run so that
								// its delayed Idle call cannot land during the attack.
								StopCoroutine ("RunIEnumerator");
								StartCoroutine ("RunIEnumerator");
								break;
						case (1):
								StopCoroutine ("RunIEnumerator");
								currentCha.behaviour.AttackOnce ();
								break;
						}
				}
		}

		IEnumerator RunIEnumerator ()
		{
				currentCha.behaviour.ShowRun ();

				yield return new WaitForSeconds (1f);

				currentCha.behaviour.Idle ();
		}

		void Release (string heroName)
		{
				if (chas.ContainsKey (heroName) && chas.ContainsKey (heroName) && chas [heroName] != null)
				{
						Vector3 pos = chas [heroName].transform.position;
						pos.x += 2000f;
						chas [heroName].transform.position = pos;
						chas [heroName].behaviour.Idle ();
				}
		}

		void OnDisable ()
		{
				if (currentCha != null)
				{
						Release (currentCha.charactorName);
				}
		}
}
