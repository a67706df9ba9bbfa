/*
 * Fills and shows a hint panel for a map object: a localized title, a need group listing required
 * resources colored by whether the player has enough, and a give group showing one reward
 * resource. Show stores its arguments, lays out the title and groups by which groups are visible,
 * activates the panel and subscribes once to the player's resources-changed event. That event
 * calls UpdatePanel, which reruns Show with the stored arguments so the need colors follow the
 * player's stock; Hide unsubscribes and deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine {
	// panel for object hints
	public class InfoPanel : MonoBehaviour {

        public tk2dTextMesh textTitle;
		public tk2dTextMesh textNeed;
		public tk2dTextMesh textGive;
        public GameObject needGroup;
        public GameObject giveGroup;

		// groups of icons and values
		public GameIconView[] needIcons;
		/// <summary>
		/// needIcons and needValues are filled in parallel from index 0, so each needs at least as
		/// many entries as there are needed resources; InfoPanelManager picks the panel by that
		/// count.
		/// </summary>
		public tk2dTextMesh[] needValues;
		public GameIconView giveIcons;
		public tk2dTextMesh giveValues;
		/// <summary>
		/// Applied per need value: enoughColor when the need is at most what the player has of that
		/// resource, notEnoughColor otherwise.
		/// </summary>
		public Color enoughColor;
		public Color notEnoughColor;

		private int counter;
		private int i;

        private string titleLabel;
        private string needLabel;
        private string giveLabel;
        private ResourcesAmount need;
        private ResourcesAmount give;
        /// <summary>
        /// Guards against adding UpdatePanel twice, since Show runs again from UpdatePanel itself
        /// and for every new hint.
        /// </summary>
        private bool resourcesChangedEventHandlerAssigned;
		
		private Vector3 textPos = Vector3.zero;
		/// <summary>
		/// Display order of needed resource indexes, cleared at the start of each need pass.
		/// </summary>
		private List<int> resIndexes = new List<int>();

		public void Show(string titleLabel, string needLabel, string giveLabel, ResourcesAmount need, ResourcesAmount give)
		{
            this.titleLabel = titleLabel;
            this.needLabel = needLabel;
            this.giveLabel = giveLabel;
            this.need = need;
            this.give = give;
            this.textTitle.text = LocalizationManager.GetLocalizedString(titleLabel);
            this.textTitle.Commit();
			this.textNeed.text = LocalizationManager.GetLocalizedString(needLabel);
			this.textNeed.Commit();
			this.textGive.text = LocalizationManager.GetLocalizedString(giveLabel);
			this.textGive.Commit();

			this.counter = 0;

			// determine status of “Get” group
			for (this.i = 0; this.i < (int)ResourceType.kCapacity; this.i++) {
				if (give[this.i] > 0) {
					this.counter++;
                    this.giveIcons.SetIcon((ResourceType)this.i);
					this.giveValues.text = (give[this.i]).ToString();
					this.giveValues.Commit();
					break;
				}
			}

			// counter is 0 or 1 here; with no positive reward the give group is hidden.
			if (this.counter == 0) {
				this.giveGroup.SetActive(false);
			}
			else {
				this.giveGroup.SetActive(true);
			}

			// determine status of “Need” group
			this.resIndexes.Clear();
			for (this.i = 0; this.i < (int)ResourceType.kCapacity; this.i++) {
				if (need[this.i] > 0) {
                    // These three resources are inserted at the front so they appear before all
                    // others; among them the one found later comes first, since each insert pushes
                    // earlier ones back.
                    if (this.i == (int)ResourceType.kGem || this.i == (int)ResourceType.kMagicSafe || this.i == (int)ResourceType.kSpellSlot) {
						this.resIndexes.Insert(0, this.i);
					}
					else {
						this.resIndexes.Add(this.i);
					}

				}
			}

			if (this.resIndexes.Count > 0) {
				for (this.i = 0; this.i < this.resIndexes.Count; this.i++) {
					this.needIcons[this.i].SetIcon((ResourceType)(this.resIndexes[this.i]));
					this.needValues[this.i].text = (need[this.resIndexes[this.i]]).ToString();
					this.needValues[this.i].Commit();

                    // Compared against the player's current stock, which is what UpdatePanel
                    // refreshes when resources change.
                    if (this.need[this.resIndexes[this.i]] <= Player.I.ResourcesHave[this.resIndexes[this.i]]) {
						this.needValues[this.i].color = this.enoughColor;
					}
					else {
						this.needValues[this.i].color = this.notEnoughColor;
					}
				}
				this.needGroup.SetActive(true);
			}
			else {
				this.needGroup.SetActive(false);
			}

			// configure title position depending on visible group count
			if (!this.needGroup.activeSelf && !this.giveGroup.activeSelf) {
				this.textPos = this.textTitle.transform.localPosition;
				this.textPos.y = 6f;
				this.textTitle.transform.localPosition = this.textPos;
			}
			if (this.needGroup.activeSelf && !this.giveGroup.activeSelf) {
				this.textPos = this.textTitle.transform.localPosition;
				this.textPos.y = 28f;
				this.textTitle.transform.localPosition = this.textPos;
				this.textPos = this.needGroup.transform.localPosition;
				this.textPos.y = -16f;
				this.needGroup.transform.localPosition = this.textPos;
            }
            if (!this.needGroup.activeSelf && this.giveGroup.activeSelf) {
                this.textPos = this.textTitle.transform.localPosition;
                this.textPos.y = 28f;
                this.textTitle.transform.localPosition = this.textPos;
                this.textPos = this.giveGroup.transform.localPosition;
                this.textPos.y = -16f;
                this.giveGroup.transform.localPosition = this.textPos;
            }
            if (this.needGroup.activeSelf && this.giveGroup.activeSelf) {
				this.textPos = this.textTitle.transform.localPosition;
				this.textPos.y = 51f;
				this.textTitle.transform.localPosition = this.textPos;
				this.textPos = this.needGroup.transform.localPosition;
				this.textPos.y = 6f;
				this.needGroup.transform.localPosition = this.textPos;
				this.textPos = this.giveGroup.transform.localPosition;
				this.textPos.y = -38f;
				this.giveGroup.transform.localPosition = this.textPos;
			}
            
            this.gameObject.SetActive(true);

            // Subscribes only once; repeat Show calls from UpdatePanel or a new hint keep the
            // existing handler.
            if (!this.resourcesChangedEventHandlerAssigned) {
                Player.I.event_resourcesAmountChanged += this.UpdatePanel;
                this.resourcesChangedEventHandlerAssigned = true;
            }
        }

        /// <summary>
        /// Unsubscribes before deactivating so a hidden panel does not rebuild itself on resource
        /// changes.
        /// </summary>
        public void Hide() {
            if (this.resourcesChangedEventHandlerAssigned) {
                Player.I.event_resourcesAmountChanged -= this.UpdatePanel;
                this.resourcesChangedEventHandlerAssigned = false;
            }
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The event argument is ignored; need and give are the stored references from the last
        /// Show, so their current contents are what gets shown.
        /// </summary>
        private void UpdatePanel(ResourcesAmount ra = null) {
            this.Show(this.titleLabel, this.needLabel, this.giveLabel, this.need, this.give);
        }
    }
}
