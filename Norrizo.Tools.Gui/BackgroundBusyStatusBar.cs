using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui.Properties;
using Norrizo.Tools.Common.LogTools;
using System.ComponentModel;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Barre d'état affichant l'avancement d'un background worker
	/// </summary>
	public class BackgroundBusyStatusBar : IDisposable
	{
		/// <summary>
		/// Background Worker
		/// </summary>
		private ExtendedBackgroundWorker backgroundWorker;

		/// <summary>
		/// S'execute en background
		/// </summary>
		public IProgressReporter ProgressReporter
		{
			// The work method can report progress through this without holding the worker itself.
			get { return backgroundWorker; }
		}

		/// <summary>
		/// Arguments de la méthode exécuté de façon asynchrone
		/// </summary>
		private object backgroundWorkArgument;
		/// <summary>
		/// Arguments de la méthode exécutée de façon asynchrone
		/// </summary>
		public object BackgroundWorkArgument
		{
			get { return backgroundWorkArgument; }
			set { backgroundWorkArgument = value; }
		}
		
		/// <summary>
		/// Résultat de la méthode exécutée de façon asynchrone
		/// </summary>
		public RunWorkerCompletedEventArgs RunWorkerCompletedEventArgs
		{
			get { return backgroundWorker.RunWorkerCompletedEventArgs; }
		}

		/// <summary>
		/// Barre d'état parente
		/// </summary>
		private StatusStrip parentStatusStrip;

		/// <summary>
		/// Séparateur de début
		/// </summary>
		private ToolStripSeparator separatorBegin;
		/// <summary>
		/// Image
		/// </summary>
		private ToolStripLabel image;
		/// <summary>
		/// Edge in pixels of the small frame of the blinking icon. It is shared by all instances.
		/// </summary>
		private static int thumbnailImageSize = 14;
		/// <summary>
		/// Titre
		/// </summary>
		private ToolStripLabel title;
		/// <summary>
		/// Informations
		/// </summary>
		private ToolStripLabel informations;
		/// <summary>
		/// Barre de progression
		/// </summary>
		private ToolStripProgressBar progressBar;
		/// <summary>
		/// Bouton "abandonner"
		/// </summary>
		private ToolStripButton abort;
		/// <summary>
		/// Séparateur de fin
		/// </summary>
		private ToolStripSeparator separatorEnd;
		/// <summary>
		/// Barre d'information
		/// </summary>
		private ToolTip toolTip;
		/// <summary>
		/// Contenu de la <see cref="toolTip"/>
		/// </summary>
		private string toolTipContents;

		/// <summary>
		/// Niveau de log à la fin du travail
		/// </summary>
		private LogLevel logLevel;

		/// <summary>
		/// Mesure les performances
		/// </summary>
		private PerfWatcher performancesWatcher;

		/// <summary>
		/// Thread en charge de l'animation de l'icone
		/// </summary>
		private Thread imageThread;
		/// <summary>
		/// Image miniature
		/// </summary>
		private Image thumbnailImage;
		/// <summary>
		/// Image régulière
		/// </summary>
		private Image regularImage;

		/// <summary>
		/// Affiche une barre de progression
		/// </summary>
		private bool showProgressBar;
		/// <summary>
		/// Affiche une barre de progression
		/// </summary>
		public bool ShowProgressBar
		{
			get { return showProgressBar; }
			set 
			{
				showProgressBar = value;
				// The setter is also reached from ShowProgressBarChanged, possibly off the UI
				// thread, so the update is marshalled. parentStatusStrip must already be set,
				// since the constructor uses this setter.
				if (parentStatusStrip.InvokeRequired)
					parentStatusStrip.Invoke(new MethodInvoker(updateProgressBar));
				else
					updateProgressBar();
			}
		}
		/// <summary>
		/// Met à jour see paramètres d'affichage de la barre de progression
		/// </summary>
		private void updateProgressBar()
		{
			// The range is fixed at 0 to 100, so reported percentages must stay inside it or
			// setting Value throws.
			if (progressBar != null)
			{
				// Style de la barre de progression
				progressBar.Style = ProgressBarStyle.Blocks;
				// Minimum
				progressBar.Minimum = 0;
				// Maximum
				progressBar.Maximum = 100;
				// Visible ?
				progressBar.Visible = showProgressBar;
			}
		}

		/// <summary>
		/// Indique si le processus supporte les rapport d'informations
		/// </summary>
		private bool reportsInformations;
		/// <summary>
		/// Indique si le processus supporte l'annulation
		/// </summary>
		private bool supportsCancellation;
		/// <summary>
		/// Indique si le processus supporte l'abandon
		/// </summary>
		private bool supportsAbort;
		
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="title">Titre</param>
		/// <param name="image">Image</param>
		/// <param name="doWork">Méthode à exécuter en tâche de fond</param>
		/// <param name="workCompleted">Méthode à exécuter à la fin (même si une erreur ou une annulation a eu lieu)</param>
		/// <param name="supportsCancellation">Le travail automatique à effectuer supporte-t-il l'annulation ?</param>
		/// <param name="supportsAbort">Le travail automatique à effectuer supporte-t-il l'annulation forcée ?</param>
		/// <param name="reportsProgress">La tâche automatisée supporte-t-elle le report de progression ?</param>
		/// <param name="reportsInformations">La tâche automatisée supporte-t-elle le report d'informations' ?</param>
		public BackgroundBusyStatusBar(StatusStrip parentStatusStrip, string title, Image image, DoWorkEventHandler doWork, object doWorkArgument, RunWorkerCompletedEventHandler workCompleted, bool supportsCancellation, bool supportsAbort, bool reportsProgress,bool reportsInformations, LogLevel logLevel)
		{
			// Barre d'état parente
			this.parentStatusStrip = parentStatusStrip;
			// Création du séparateur de début
			separatorBegin = new ToolStripSeparator();
			// Création de l'image
			this.image = new ToolStripLabel(image);
			// A fixed label size stops the status strip reflowing every time the icon switches
			// between full size and thumbnail.
			this.image.ImageScaling = ToolStripItemImageScaling.None;
			this.image.AutoSize = false;
			this.regularImage = image;
			// image must not be null. The thumbnail is made once here and reused for every blink.
			this.thumbnailImage = image.GetThumbnailImage(
					thumbnailImageSize, 
					thumbnailImageSize, 
					null, 
					IntPtr.Zero);
			// Création du texte titre
			this.title = new ToolStripLabel(title);
			// Création des informations
			if (reportsInformations)
				informations = new ToolStripLabel();
			// Création de la barre de progression
			progressBar = new ToolStripProgressBar();
			// Bouton d'abandon
			if (supportsAbort)
			{
				// The abort button, like the information label, exists only when its flag is set.
				// Later code checks the same flags or null.
				abort = new ToolStripButton(Resources.Cancel);
				abort.Click += new EventHandler(abort_Click);
				abort.ToolTipText = string.Format(Resources.BackgroundOperationAbort, this.title);
			}
			// Séparateur de fin
			separatorEnd = new ToolStripSeparator();
			// Barre d'information
			toolTip = new ToolTip();
			// Initialisation
			toolTipContents = "";
			// ToolTip needs a Control, so the hosted ProgressBar is used.
			toolTip.SetToolTip(progressBar.ProgressBar, toolTipContents);
			// Affichage ou non de la barre de progresison
			ShowProgressBar = reportsProgress;
			// Informations rapportées ?
			this.reportsInformations = reportsInformations;
			// Annulation supportée ?
			this.supportsCancellation = supportsCancellation;
			// Abandon supporté ?
			this.supportsAbort = supportsAbort;
			// Couche de log
			this.logLevel = logLevel;
			// Création du Background Worker
			backgroundWorker = new ExtendedBackgroundWorker(title);
			// Avec report de progression
			backgroundWorker.ReportsProgress = reportsProgress ? true : reportsInformations;
			// Le background worker a-t-il besoin d'une barre de progression ?
			backgroundWorker.ShowProgressBar = reportsProgress;
			// En cas d'annulation
			backgroundWorker.WorkerSupportsCancellation = supportsCancellation;
			// Notification de changement
			backgroundWorker.ShowProgressBarChanged +=new EventHandler(backgroundWorker_ShowProgressBarChanged);
			// Méthode exécutée en arrière-plan
			backgroundWorker.DoWork += doWork;
			// Argument de la méthode exécutée en arrière-plan
			backgroundWorkArgument = doWorkArgument;
			// Fin de travail
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
			// Fin du travail autorisée
			if (workCompleted != null)
				backgroundWorker.RunWorkerCompleted += workCompleted;
			// Report de progression
			if (backgroundWorker.ReportsProgress)
				backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
		}

		/// <summary>
		/// Si les propriétés de l'extended background worker changent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorker_ShowProgressBarChanged(object sender, EventArgs e)
		{
			// This may fire on the worker thread; the setter handles marshalling.
			ShowProgressBar = backgroundWorker.ShowProgressBar;
		}

		/// <summary>
		/// Lancers le backgroundworker avec les méthodes et paramètres déjà définis
		/// </summary>
		public void RunAsync()
		{
			// setUp must come first: the items, the animation thread and the PerfWatcher read by
			// the completion handler have to exist before the work starts.
			setUp();
			backgroundWorker.RunWorkerAsync(backgroundWorkArgument);
		}

		/// <summary>
		/// A la création, insère les éléments au début de la barre d'état
		/// </summary>
		private void setUp()
		{
			// Invoke is synchronous, so setUp is finished before RunWorkerAsync is called.
			if (parentStatusStrip.InvokeRequired)
				parentStatusStrip.Invoke(new MethodInvoker(setUp));
			else
			{
				// The add order sets the left-to-right order in the strip. Suspend/Resume makes it
				// a single layout pass.
				parentStatusStrip.SuspendLayout();
				// Séparateur de début
				parentStatusStrip.Items.Add(separatorBegin);
				// Image
				parentStatusStrip.Items.Add(image);
				// Titre
				parentStatusStrip.Items.Add(title);
				// Informations
				if (reportsInformations)
					parentStatusStrip.Items.Add(informations);
				// Barre de progression
				parentStatusStrip.Items.Add(progressBar);
				// En cas d'abandon possible
				if (supportsAbort)
					parentStatusStrip.Items.Add(abort);
				// Séparateur de fin
				parentStatusStrip.Items.Add(separatorEnd);
				parentStatusStrip.ResumeLayout();
				// Animation de l'image
				imageThread = new Thread(new ThreadStart(imageThreadWork));
				imageThread.Start();
				// The timing starts right before the work starts, so the logged elapsed time
				// excludes the strip setup.
				performancesWatcher = new PerfWatcher();
			}
		}

		/// <summary>
		/// Animation de l'icone en cours
		/// </summary>
		private void imageThreadWork()
		{
			bool thumbnail = false;
			// parentStatusStrip is only assigned in the constructor, so this thread is stopped by
			// the Abort in removeStripItems.
			while (parentStatusStrip != null)
			{
				// Invoke waits for the frame to be applied before the 300 ms sleep.
				if (parentStatusStrip.InvokeRequired)
					parentStatusStrip.Invoke(new updateImageDelegate(updateImage), thumbnail);
				else
					updateImage(thumbnail);
				// Frames alternate thumbnail, regular, thumbnail..., one full cycle every 600 ms.
				thumbnail = !thumbnail;
				Thread.Sleep(300);
			}
		}

		/// <summary>
		/// Délégué <see cref="updateImage"/>
		/// </summary>
		/// <param name="thumbnail"></param>
		private delegate void updateImageDelegate(bool thumbnail);

		/// <summary>
		/// Met à jour l'image
		/// </summary>
		/// <param name="thumbnail"></param>
		private void updateImage(bool thumbnail)
		{
			if (thumbnail)
				image.Image = regularImage;
			else
				image.Image = thumbnailImage;
		}

		/// <summary>
		/// Quand le backgroundworker a terminé (abandon, annulation ou fin normale), log et détruis la barre d'état
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			// This handler is subscribed before workCompleted, so the items are already removed
			// and this object disposed when the caller's handler runs.
			try
			{
				string log = null;
				// A run cancelled without an error is logged as cancelled too.
				if (args.Error == null && !args.Cancelled) // Réussi
					log = string.Format(Resources.BusyTaskDone, title, DateTimeTools.TimeSpanFormatWithMilliseconds(performancesWatcher.CurrentTimeSpan));
				else // Erreur
					log = string.Format(Resources.BusyTaskFailed, title);
				// Log !
				switch (logLevel)
				{
					// LogLevel values not listed here produce no log entry.
					case LogLevel.AdminInfo:
					    Log.AdminInfo(log);
						break;
					case LogLevel.Warning:
					    Log.Warning(log);
						break;
					case LogLevel.CodeError:
					    Log.CodeError(log);
						break;
					case LogLevel.DsetaError:
					    Log.DsetaError(log);
						break;
					case LogLevel.CodeDebug:
					    Log.CodeDebug(log);
						break;
					case LogLevel.DsetaDebug:
					    Log.DsetaDebug(log);
						break;
				}
			}
			catch (Exception ex)
			{
				// Logging failures are swallowed so the finally block still cleans up.
				Log.CodeError(ex);
			}
			finally
			{
				// Nettoyage
				Dispose();
			}
		}

		/// <summary>
		/// Lorsque le background worker rapporte un avancement et/ou un message d'information
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// No marshalling here. The value must lie within 0 to 100.
			if (showProgressBar)
				// Avancement
				progressBar.Value = e.ProgressPercentage;
			if (reportsInformations)
			{
				// Informations
				if (e.UserState != null)
				{
					// Any other state object is wrapped as an Information-level message using its
					// ToString text.
					if (e.UserState is ProgressionInformationsEventArgs)
					{
						addProgressionInformations((ProgressionInformationsEventArgs)e.UserState);
					}
					else
						addProgressionInformations(new ProgressionInformationsEventArgs(ProgressionInformationsEventArgs.Level.Info, e.UserState.ToString()));
				}
			}
		}

		/// <summary>
		/// Ajoute une information de progression
		/// </summary>
		/// <param name="e"></param>
		private void addProgressionInformations(ProgressionInformationsEventArgs e)
		{
			if (reportsInformations)
			{
				// Le nouveau message vient s'ajouter en bas du contenu
				if (!string.IsNullOrEmpty(toolTipContents))
					toolTipContents += Environment.NewLine;
				// The tooltip keeps every message, one per line, and is never trimmed; the label
				// shows only the latest. After "a" then "b", the tooltip is "- a", newline, "- b"
				// and the label is "(b)".
				toolTipContents += "- " + e.Message;
				// Mise à jour du tooltip
				informations.ToolTipText = toolTipContents;
				// Mise à jour directe du texte
				informations.Text = "(" + e.Message + ")";
				// En cas d'avertissement ou d'erreur, le journaliser
				switch (e.MessageLevel)
				{
					// Only warnings and the two error levels are logged; Information messages are
					// only displayed.
					case ProgressionInformationsEventArgs.Level.Warning:
						Log.Warning(e.Message);
						break;
					case ProgressionInformationsEventArgs.Level.DsetaError:
						Log.DsetaError(e.Message);
						break;
					case ProgressionInformationsEventArgs.Level.CodeError:
						Log.CodeError(e.Message);
						break;
				}
			}
			else
				Log.Warning("Information not reported", "Please set reportInformations to true");
		}

		/// <summary>
		/// Lors d'un clic sur le bouton "abandonner"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void abort_Click(object sender, EventArgs e)
		{
			backgroundWorker.Abort();
		}

		/// <summary>
		/// Enlèves les items de la barre d'état
		/// </summary>
		private void removeStripItems()
		{
			if (parentStatusStrip.InvokeRequired)
				parentStatusStrip.Invoke(new MethodInvoker(removeStripItems));
			else
			{
				// The blinking is stopped first so no further frame targets a label being removed.
				// There is no blinking when RunAsync was never called.
				if (imageThread != null && imageThread.IsAlive)
					imageThread.Abort();
				// Removal mirrors setUp and uses the same flags, so only items that were added are
				// removed.
				parentStatusStrip.SuspendLayout();
				// Séparateur de début
				parentStatusStrip.Items.Remove(separatorBegin);
				// Image
				parentStatusStrip.Items.Remove(image);
				// Titre
				parentStatusStrip.Items.Remove(title);
				// Informations
				if (reportsInformations)
					parentStatusStrip.Items.Remove(informations);
				// Barre de progression
				parentStatusStrip.Items.Remove(progressBar);
				// En cas d'abandon possible
				if (supportsAbort)
					parentStatusStrip.Items.Remove(abort);
				// Séparateur de fin
				parentStatusStrip.Items.Remove(separatorEnd);
				parentStatusStrip.ResumeLayout();
			}
		}

		/// <summary>
		/// Dispose pattern call - desctructeur
		/// </summary>
		~BackgroundBusyStatusBar()
		{
		    // false skips all UI cleanup and clears only the work argument.
		    Dispose(false);
		}
		
	    /// <summary>
	    /// Dispose pattern call - implementation
	    /// </summary>
	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }
		
		/// <summary>
		/// Indique si l'objet a déjà été nettoyé
		/// </summary>
		private bool isDisposed = false;

	    /// <summary>
	    /// Clears the object
	    /// </summary>
	    private void Dispose(bool disposing)
	    {
		    if (!isDisposed)
		    {
			    // Cleanup happens only on the status strip's UI thread: called from another thread,
			    // Dispose is invoked there. Called by the finalizer, nothing is removed.
			    if (disposing && (parentStatusStrip != null) && !parentStatusStrip.InvokeRequired)
			    {
				    // Barre d'état parente
				    removeStripItems();
				    // Items are disposed only after being removed from the strip.
				    separatorBegin.Dispose();
				    image.Dispose();
				    title.Dispose();
				    if (informations != null)
				        informations.Dispose();
				    if (abort != null)
				        abort.Dispose();
				    progressBar.Dispose();
				    separatorEnd.Dispose();
				    toolTip.Dispose();
				    backgroundWorker.Dispose();
				    isDisposed = true;
			    }
			    else if (disposing && (parentStatusStrip != null))
				    parentStatusStrip.Invoke(new MethodInvoker(Dispose));
				// This runs on every call not yet disposed, even when the UI cleanup was skipped.
				backgroundWorkArgument = null;
		    }
	    }
	}
}
