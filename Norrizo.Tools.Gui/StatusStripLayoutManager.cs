using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Objet responsable de la gestion de la disposition des items d'une barre de statut.
	/// Permet d'éviter que les items d'une barre de statut ne soient cachés quand la fenêtre est réduite.
	/// Si les items sont trop nombreux pour être tous affichés dans la largeur actuelle de la fenêtre,
	/// ceux en surplus sont regroupés dans un seul item affichant tous les noms des items regroupés.
	/// Cet objet a la particularité de ne pas s'instancier par le constructeur mais par une méthode
	/// publique supplémentaire "Plug". Le constructeur est privé.
	/// </summary>
	public class StatusStripLayoutManager : IDisposable 
	{
		private EventsManager			eventsManager = null;
		private StatusStrip				statusStrip = null;
		/// <summary>
		/// Visibility wanted by the owning code for each tracked item. Hiding done by this manager
		/// is never stored here, so a wider strip can show those items again. Summary labels are
		/// never keys.
		/// </summary>
		private Dictionary<ToolStripItem, bool> realVisibilities = new Dictionary<ToolStripItem, bool>();
		/// <summary>
		/// The "..." labels this manager creates. They are skipped by the item events and by the
		/// hiding passes.
		/// </summary>
		private List<ToolStripItem>		summaryItems = new List<ToolStripItem>();
		/// <summary>
		/// Set while refreshLayout changes Visible itself, so item_VisibleChanged does not record
		/// that change as the wanted state.
		/// </summary>
		private bool					isRefreshingLayout = false;
		private bool					isDisposed = false;

		/// <summary>
		/// Methode permettant la déclaration de l'objet, à la place du constructeur qui est privé.
		/// </summary>
		/// <param name="statusStrip">La statusStrip à gerer</param>
		/// <returns>L'objet créé</returns>
		public static StatusStripLayoutManager Plug(StatusStrip statusStrip)
		{
			if (statusStrip == null)
			{
				throw new ArgumentNullException("statusStrip");
			}
			return new StatusStripLayoutManager(statusStrip);
		}

		/// <summary>
		/// Le constructeur est volontairement privé. Il faut déclarer cet objet par la méthode "Plug".
		/// </summary>
		private StatusStripLayoutManager(StatusStrip statusStrip)
		{
			this.statusStrip = statusStrip;
			this.eventsManager = new EventsManager();
			this.eventsManager.Register(this.statusStrip, "Disposed", new EventHandler(this.statusStrip_Disposed));
			this.eventsManager.Register(this.statusStrip, "ItemAdded", new ToolStripItemEventHandler(this.statusStrip_ItemAdded));
			this.eventsManager.Register(this.statusStrip, "ItemRemoved", new ToolStripItemEventHandler(this.statusStrip_ItemRemoved));
			this.eventsManager.Register(this.statusStrip, "SizeChanged", new EventHandler(this.statusStrip_SizeChanged));
			// With no parent yet there is no form to wait on. ParentChanged registers the Shown
			// handler once the strip is attached.
			if (this.statusStrip.Parent == null)
			{
				this.eventsManager.Register(this.statusStrip, "ParentChanged", new EventHandler(this.statusStrip_ParentChanged));
			}
			else
			{
				this.eventsManager.Register(this.statusStrip.Parent.FindForm(), "Shown", new EventHandler(this.StatusStripLayoutManager_Shown));
			}
			foreach (ToolStripItem item in statusStrip.Items)
			{
				registerNewItem(item);
			}
			refreshLayout();
		}

		/// <summary>
		/// Le StatusStrip doit être un des derniers objet à être initialisé dans le controller principal.
		/// Cet evenement permet d'appeler RefreshLayout dans le truc de la Form assez tôt pour 
		/// le StatusStripLayout, mais aussi après l'Initialisation des enfants de la form.
		/// Ainsi, le contenu du StatusStrip est déja correctement dimmensionné et fini par le designer
		/// quand l'évenement est appelé.
		/// </summary>
		private void StatusStripLayoutManager_Shown(object sender, EventArgs e)
		{
			try
			{
				if (this.isRefreshingLayout == false)
				{
					// Unregistering first means this layout pass runs only on the first showing of
					// the form.
					this.eventsManager.Unregister((Form)sender, "Shown", new EventHandler(this.StatusStripLayoutManager_Shown));
					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Cet evenement est là pour se proteger du cas où la statusStrip est ajouté à la fenetre après coup
		/// par du code (hors designer).
		/// </summary>
		private void statusStrip_ParentChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.statusStrip.Parent != null && this.isRefreshingLayout == false)
				{
					this.eventsManager.Register(this.statusStrip.Parent.FindForm(), "Shown", new EventHandler(this.StatusStripLayoutManager_Shown));
					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand la taille de la statusStrip change.
		/// </summary>
		private void statusStrip_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				refreshLayout();
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand un item a été supprimé de la statusStrip.
		/// </summary>
		private void statusStrip_ItemRemoved(object sender, ToolStripItemEventArgs e)
		{
			try
			{
				// Summary labels are added and removed by refreshSummaryItems itself. Ignoring
				// them keeps them out of realVisibilities and avoids a nested refresh.
				if (this.summaryItems.Contains(e.Item) == false)
				{
					unregisterItem(e.Item);
					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand un item a été ajouté à la statusStrip.
		/// </summary>
		private void statusStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
		{
			try
			{
				if (this.summaryItems.Contains(e.Item) == false)
				{
					registerNewItem(e.Item);
					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand le texte d'un des items du statusStrip change.
		/// </summary>
		private void item_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.isRefreshingLayout == false)
				{
					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand la visibilité d'un des items du statusStrip change.
		/// </summary>
		private void item_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.isRefreshingLayout == false)
				{
					ToolStripItem item = (ToolStripItem)sender;
					// Only changes made by outside code reach this point, because refreshLayout
					// sets isRefreshingLayout around its own changes. Available is the item's own
					// setting, as in registerNewItem.
					this.realVisibilities[item] = item.Available;

					refreshLayout();
				}
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Appelé quand la statusStrip est en cours de destruction.
		/// </summary>
		private void statusStrip_Disposed(object sender, EventArgs e)
		{
			try
			{
				this.Dispose();
			}
			catch (Exception exception)
			{
				Log.CodeError(exception);
			}
		}

		/// <summary>
		/// Rafraichit la disposition de la statusStrip pour qu'elle corresponde au mieux à la taille du conteneur.
		/// </summary>
		private void refreshLayout()
		{
			if (this.statusStrip.InvokeRequired)
			{
				// Items are only changed on the strip's UI thread. Invoke blocks the calling
				// thread until the pass is done.
				this.statusStrip.Invoke(new MethodInvoker(this.refreshLayout));
			}
			else
			{
				// Each pass starts from a copy of the wanted state. The hiding below never changes
				// realVisibilities.
				Dictionary<ToolStripItem, bool> visibilities = new Dictionary<ToolStripItem, bool>(this.realVisibilities);

				// Hiding order: the first of two adjacent separators, then text-only labels, then
				// progress bars, then labels with an image. Each pass walks from the last item and
				// stops as soon as the rest fits.
				refreshDoubleSeparators(visibilities);
				refreshLabels(visibilities);
				refreshProgressBars(visibilities);
				refreshImages(visibilities);

				foreach (ToolStripItem item in visibilities.Keys)
				{
					if (item.Visible != visibilities[item])
					{
						this.isRefreshingLayout = true;
						try
						{
							item.Visible = visibilities[item];
						}
						finally
						{
							this.isRefreshingLayout = false;
						}
					}
				}
				// This runs after Visible is applied, so the summary step reads the final state of
				// this pass.
				refreshSummaryItems(visibilities);
			}
		}

		/// <summary>
		/// Méthode éviter les double séparateur.
		/// </summary>
		private void refreshDoubleSeparators(Dictionary<ToolStripItem, bool> visibilities)
		{
			if (this.areAllItemsVisible(visibilities) == false)
			{
				ToolStripItem previousItem = null;
				foreach (ToolStripItem item in this.statusStrip.Items)
				{
					if (this.summaryItems.Contains(item))
					{
						continue;
					}
					if (previousItem != null)
					{
						// The first separator of the pair is hidden. Summary labels between the
						// two are skipped, so they still count as adjacent.
						if (previousItem is ToolStripSeparator && item is ToolStripSeparator)
						{
							visibilities[previousItem] = false;
						}
					}
					previousItem = item;
				}
			}
		}

		/// <summary>
		/// Méthode de rafraichissement des Labels qui peuvent être cachés.
		/// </summary>
		private void refreshLabels(Dictionary<ToolStripItem, bool> visibilities)
		{
			foreach (ToolStripItem item in this.getReversedItemsList())
			{
				if (item is ToolStripLabel && ((ToolStripLabel)item).Image == null)
				{
					if (this.areAllItemsVisible(visibilities))
					{
						break;
					}
					else
					{
						visibilities[item] = false;
					}
				}
			}
		}

		/// <summary>
		/// Méthode de gestion des ProgressBar qui peuvent être cachés.
		/// </summary>
		private void refreshProgressBars(Dictionary<ToolStripItem, bool> visibilities)
		{
			foreach (ToolStripItem item in this.getReversedItemsList())
			{
				if (item is ToolStripProgressBar)
				{
					if (this.areAllItemsVisible(visibilities))
					{
						break;
					}
					else
					{
						visibilities[item] = false;
					}
				}
			}
		}

		/// <summary>
		/// Méthode de rafraichissement des Images qui peuvent être cachées.
		/// </summary>
		private void refreshImages(Dictionary<ToolStripItem, bool> visibilities)
		{
			foreach (ToolStripItem item in this.getReversedItemsList())
			{
				if (item is ToolStripLabel && ((ToolStripLabel)item).Image != null)
				{
					if (this.areAllItemsVisible(visibilities))
					{
						break;
					}
					else
					{
						visibilities[item] = false;
					}
				}
			}
		}

		/// <summary>
		/// Méthode de génération des résumés.
		/// </summary>
		private void refreshSummaryItems(Dictionary<ToolStripItem, bool> visibilities)
		{
			// Visible separators split the strip into groups. Each group with hidden items gets
			// one "..." label. Its tooltip lists the hidden label texts and progress values, one
			// per line. index is -1 while the current group has nothing hidden.
			Dictionary<int, ToolStripItem> itemsToInsert = new Dictionary<int, ToolStripItem>();
			List<ToolStripItem> itemsToRemove = new List<ToolStripItem>();
			string tooltip = "";
			ToolStripItem summaryItem = null;
			int index = -1;

			foreach (ToolStripItem item in this.statusStrip.Items)
			{
				if (this.summaryItems.Contains(item))
				{
					if (summaryItem != null)
					{
						itemsToRemove.Add(item);
					}
					else
					{
						summaryItem = item;
					}
				}
				else if (visibilities.ContainsKey(item) && visibilities[item] == true)
				{
					// A visible separator closes the current group. Its summary label is then
					// created or has its tooltip updated.
					if (index >= 0)
					{
						if (item is ToolStripSeparator)
						{
							if (summaryItem != null)
							{
								if (summaryItem.ToolTipText != tooltip)
								{
									summaryItem.ToolTipText = tooltip;
								}
							}
							else
							{
								ToolStripLabel newLabel = new ToolStripLabel("...");
								newLabel.TextAlign = ContentAlignment.MiddleLeft;
								newLabel.AutoSize = false;
								newLabel.AutoToolTip = true;
								newLabel.Available = true;
								newLabel.ToolTipText = tooltip;
								itemsToInsert.Add(index, newLabel);
							}
							tooltip = "";
							index = -1;
							summaryItem = null;
						}
					}
					else if (index < 0 && item is ToolStripSeparator)
					{
						// This group has nothing hidden, so a summary label left over from an
						// earlier pass is dropped.
						if (summaryItem != null)
						{
							itemsToRemove.Add(summaryItem);
							summaryItem = null;
						}
					}
				}
				else if (this.realVisibilities.ContainsKey(item) && this.realVisibilities[item] == true)
				{
					// Hidden by this manager but wanted visible. Only labels and progress bars are
					// listed in the tooltip.
					if (item is ToolStripLabel)
					{
						if (string.IsNullOrEmpty(item.Text) == false)
						{
							if (tooltip.Length > 0)
							{
								tooltip += Environment.NewLine;
							}
							tooltip += item.Text;
						}
						// Position of the last hidden item in the group. Insert puts the new "..."
						// label at that position, just before that item.
						index = this.statusStrip.Items.IndexOf(item);
					}
					else if (item is ToolStripProgressBar)
					{
						if (tooltip.Length > 0)
						{
							tooltip += Environment.NewLine;
						}
						// Integer percentage, truncated. For example, Value 37 and Maximum 200
						// give 3700 / 200 = 18%.
						int value = 100 * ((ToolStripProgressBar)item).ProgressBar.Value / ((ToolStripProgressBar)item).ProgressBar.Maximum;
						tooltip += "Progression=" + value + "%";
						index = this.statusStrip.Items.IndexOf(item);
					}
				}
			}
			if (index >= 0)
			{
				if (summaryItem != null)
				{
					if (summaryItem.ToolTipText != tooltip)
					{
						summaryItem.ToolTipText = tooltip;
					}
				}
				else
				{
					ToolStripLabel newLabel = new ToolStripLabel("...");
					newLabel.TextAlign = ContentAlignment.MiddleLeft;
					newLabel.AutoSize = false;
					newLabel.AutoToolTip = true;
					newLabel.Available = true;
					newLabel.ToolTipText = tooltip;
					itemsToInsert.Add(index, newLabel);
				}
			}
			else if (summaryItem != null)
			{
				itemsToRemove.Add(summaryItem);
			}

			// From the last position back, so an insert shifts none of the positions still to come.
			foreach (int i in itemsToInsert.Keys.OrderByDescending(k => k))
			{
				// The label is listed before Insert, so the ItemAdded handler it raises ignores
				// it.
				this.summaryItems.Add(itemsToInsert[i]);
				this.statusStrip.Items.Insert(i, itemsToInsert[i]);
			}

			foreach (ToolStripItem item in itemsToRemove)
			{
				// Disposing the label removes it from the strip while it is still listed, so
				// ItemRemoved ignores it. It is unlisted afterwards.
				item.Dispose();
				this.summaryItems.Remove(item);
			}
		}

		/// <summary>
		/// Methode permettant d'enregistrer un nouvel item dans la statusStrip pour les evenements.
		/// </summary>
		private void registerNewItem(ToolStripItem item)
		{
			// Available is the item's own setting. Visible is also false while the strip itself is
			// not shown.
			this.realVisibilities.Add(item, item.Available);
			this.eventsManager.Register(item, "VisibleChanged", new EventHandler(this.item_VisibleChanged));
			this.eventsManager.Register(item, "TextChanged", new EventHandler(this.item_TextChanged));
		}

		/// <summary>
		/// Methode permettant de désenregistrer un item de la statusStrip pour les evenements.
		/// </summary>
		private void unregisterItem(ToolStripItem item)
		{
			this.eventsManager.Unregister(item, "VisibleChanged", new EventHandler(this.item_VisibleChanged));
			this.eventsManager.Unregister(item, "TextChanged", new EventHandler(this.item_TextChanged));
			this.realVisibilities.Remove(item);
		}

		/// <summary>
		/// Méthode permettant de savoir si tous les items d'une statusStrip peuvent être affichés.
		/// </summary>
		private bool areAllItemsVisible(Dictionary<ToolStripItem, bool> visibilities)
		{
			int totalWidth = 0;
			int statusStripWidth;

			if (this.statusStrip.SizingGrip)
			{
				// The space for items ends where the sizing grip begins, minus the strip's
				// horizontal padding.
				statusStripWidth = this.statusStrip.SizeGripBounds.Left - this.statusStrip.Padding.Horizontal;
			}
			else
			{
				statusStripWidth = this.statusStrip.Width;
			}
			foreach (ToolStripItem item in visibilities.Keys)
			{
				if (visibilities[item])
				{
					totalWidth += item.Bounds.Width;
					// Reaching the width exactly counts as not fitting. For example, 120 + 100 +
					// 80 on a 300-pixel strip gives false.
					if (totalWidth >= statusStripWidth)
					{
						return false;
					}
				}
			}
			// Existing summary labels take space too, so they are added to the total.
			foreach (ToolStripItem item in this.summaryItems)
			{
				totalWidth += item.Bounds.Width;
				if (totalWidth >= statusStripWidth)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Méthode retournant une nouvelle liste avec tous les items hors items de résumé.
		/// </summary>
		private List<ToolStripItem> getItemList()
		{
			List<ToolStripItem> itemsList = new List<ToolStripItem>();

			foreach (ToolStripItem item in this.statusStrip.Items)
			{
				if (this.summaryItems.Contains(item) == false)
				{
					itemsList.Add(item);
				}
			}
			return itemsList;
		}

		/// <summary>
		/// Méthode retournant une nouvelle liste avec tous les items hors items de résumé dans l'ordre inverse (du dernier au premier item).
		/// </summary>
		private List<ToolStripItem> getReversedItemsList()
		{
			List<ToolStripItem> itemsList = new List<ToolStripItem>();

			foreach (ToolStripItem item in this.statusStrip.Items)
			{
				if (this.summaryItems.Contains(item) == false)
				{
					itemsList.Insert(0, item);
				}
			}
			return itemsList;
		}

		#region IDisposable Membres

		/// <summary>
		/// destructeur.
		/// </summary>
		~StatusStripLayoutManager()
		{
			// Only the disposing path does any work. Collection alone leaves the state untouched.
			this.Dispose(false);
		}

		/// <summary>
		/// Méthode de destruction.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Méthode interne de destruction.
		/// </summary>
		private void Dispose(bool disposing)
		{
			// isDisposed is set only after a full Dispose(true), so repeated calls do nothing.
			if (this.isDisposed == false)
			{
				if (disposing)
				{
					if (this.eventsManager != null)
					{
						this.eventsManager.Dispose();
						this.eventsManager = null;
					}
					this.realVisibilities.Clear();
					foreach (ToolStripItem item in this.summaryItems)
					{
						item.Dispose();
					}
					this.summaryItems.Clear();
					this.statusStrip = null;
					this.isDisposed = true;
				}
			}
		}

		#endregion
	}
}
