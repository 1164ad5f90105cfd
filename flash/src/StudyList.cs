/*
 * Shows the user's studies in a list and lets the user open, delete, restart or edit them. It also
 * hosts the side navigation drawer. OnCreate wires the views and handlers once. OnResume reloads
 * the studies from StudyCrud each time the screen is shown: it first lets StudyMaker prepare
 * today's cards for superWelvivik studies, or shows a guiding dialog when there are no studies.
 * Click positions index straight into the in-memory studies list, so every path that removes a
 * study or reloads the list also rebuilds the adapter. A drawer choice only stores an intent,
 * which is started once the drawer has closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Calligraphy;
using com.refractored.fab;
using flash.adapters;

namespace flash
{
	[Activity(Label = "میز مطالعه", LaunchMode = LaunchMode.SingleTask)]
	public class StudyList : AppCompatActivity
	{
		/// <summary>
		/// Holds the rows shown by the list adapter. A click's position indexes this list, so it is
		/// replaced or edited together with a new adapter.
		/// </summary>
		List<flash.Model.Table.Study> studies = new List<flash.Model.Table.Study>();

		/// <summary>
		/// Activity chosen in the drawer, held until DrawerClosed fires.
		/// </summary>
		Intent toNavigators;
		NavigationView navigationView;
		Dialog optionsModal;
		ListView optionsList;

		/// <summary>
		/// Created in OnCreate, which runs before OnResume reads from it.
		/// </summary>
		flash.Model.Crud.StudyCrud sc;
		ListView list;

		DrawerLayout drawerLayout;
		/// <summary>
		/// Opens MainActivity before the default back handling runs.
		/// </summary>
		public override void OnBackPressed( )
		{
			StartActivity(new Intent(this, typeof(MainActivity)));
			base.OnBackPressed( );
		}
		protected override void AttachBaseContext(Context @base)
		{
			// Wraps the context so Calligraphy can apply its font handling to views inflated by
			// this activity.
			base.AttachBaseContext(new CalligraphyContextWrapper(@base, 0));
		}
		protected override void OnCreate(Bundle bundle)
		{


			base.OnCreate(bundle);
			SetContentView(Resource.Layout.StudyList);



			drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);


			SetSupportActionBar(toolbar);

			navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
			// Greets the user by the name stored in default shared preferences, or by a default
			// word when none is saved.
			navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.nav_header_subtitle).Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + " عزیز خوش آمدید";
			navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
			// The toggle links the toolbar's menu button to the drawer, and SyncState makes its
			// icon match the drawer's current state.
			var toggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
			drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;
			drawerLayout.AddDrawerListener(toggle);
			toggle.SyncState();


			list = FindViewById<ListView>(Resource.Id.StudyListListView);

			var fab = FindViewById<com.refractored.fab.FloatingActionButton>(Resource.Id.fab);
			sc = new Model.Crud.StudyCrud();
			
			// Ties the button to the list's scrolling.
			fab.AttachToListView(list);
			fab.Click += (sender, args) =>
			{
				var intent = new Intent(this, typeof(choose));
				
				StartActivity(intent);
			};
			list.ItemLongClick += List_ItemLongClick;
			list.ItemClick += (sender, e) =>
			{
				// The position matches this list only because the adapter was built from the same
				// list.
				flash.Model.Table.Study study = studies[e.Position];
				if(study.learningType ==learningModel.superWelvivik)
					{
                        Intent intent = new Intent(this, typeof(CardViewer));

                        // The index counts cards already studied in the day's set. When it equals
                        // the number of stored ids, for example 3 of 3, nothing is left and no
                        // viewer opens.
                        if (study.currentModel_Index == flash.bll.utility.convertStringToIntArray(study.todayModels).Count())
                        {
                            Android.App.AlertDialog.Builder t = new Android.App.AlertDialog.Builder(this);
                            t.SetMessage("تمام کارت های امروز را مطالعه کرده اید\nفردا دوباره سر بزنید");
                            t.SetNegativeButton("خب", (cc, p) => { });
                            t.Show();
                            return;
                        }

                        intent.PutExtra("studyId", study.Id);

                        StartActivity(intent);
                    }
                else if (study.learningType == learningModel.simpleStudy)
                    {
                        Intent intent = new Intent(this, typeof(simpleCardViewer));
                        // For a simple study the same check means every card has been studied, so
                        // the user chooses to delete it, restart it or leave it.
                        if (study.currentModel_Index == flash.bll.utility.convertStringToIntArray(study.todayModels).Count())
                        {
                            Android.App.AlertDialog.Builder t = new Android.App.AlertDialog.Builder(this);
                            t.SetMessage("تمام کارت های این مطالعه را فرا گرفته اید . چکار کنیم ؟");
                            // Deletes the row, drops it from the list and rebuilds the adapter so
                            // later positions stay aligned.
                            t.SetPositiveButton("حذف مطالعه", (p,q)=> { sc.Delete(studies[e.Position]);studies.RemoveAt(e.Position); list.Adapter = new studyListCustomAdapter(this, studies); });
                            t.SetNeutralButton("از اول", (p, q) => {
                                // Restarting keeps only the first totalCards ids and marks them
                                // all as new again. With totalCards 10 and 14 stored ids,
                                // RemoveRange(10, 4) leaves the first 10, the index becomes 0 and
                                // todayavailableNew becomes 10.
                                flash.Model.Table.Study s = studies[e.Position];
                                s.currentModel_Index = 0;
                                List<int> modelIds = flash.bll.utility.convertStringToIntArray(s.todayModels).ToList();
                                modelIds.RemoveRange(s.totalCards, modelIds.Count-s.totalCards );
                                s.todayModels = flash.bll.utility.convertIntArrayToString(modelIds.ToArray());
                                s.todayavailableNew = s.totalCards;
                                sc.Update(s);
                                // Reloads from storage so the list matches the saved row.
                                studies = sc.Select().ToList();
                                list.Adapter = new studyListCustomAdapter(this, studies);

                            });
                            t.SetNegativeButton("هیچی", (dt, p) => { });
                            t.Show();
                            return;
                        }
                        intent.PutExtra("studyId", study.Id);

                        StartActivity(intent);
                    }
				
				};
		}

		void List_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			// Each long press builds a fresh dialog, kept in a field so the delete confirmation
			// can close it.
			optionsModal = new Dialog(this);
			optionsModal.RequestWindowFeature((int)WindowFeatures.NoTitle);
			optionsModal.SetContentView(Resource.Layout.OptionsModal);
			optionsList = optionsModal.FindViewById<ListView>(Resource.Id.OptionsModalListView);

			optionsList.Adapter = new Android.Widget.ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSelectableListItem, new String[] { "حذف مطالعه", "ویرایش مطالعه" });


			// Item 0 is delete and item 1 is edit, matching the array order above. e.Position is
			// the long-pressed study, captured from the outer handler.
			optionsList.ItemClick += (sender2, e2) =>
			{
				if (e2.Position == 0)
				{
					Android.App.AlertDialog.Builder t = new Android.App.AlertDialog.Builder(this);
					t.SetMessage("آیا این مطالعه را حذف می کنید ؟");
                    // After deleting, the options dialog is closed too; the no button leaves it
                    // open.
                    t.SetPositiveButton("بله حذف کن", (p, q) => { sc.Delete(studies[e.Position]); studies.RemoveAt(e.Position); list.Adapter = new studyListCustomAdapter(this, studies); optionsModal.Cancel(); });
					t.SetNegativeButton("خیر حذف نکن", (dt, p) => { });
					t.Show();
				}
				else if (e2.Position == 1)
				{
					// Editing sends the study id, and the options dialog stays open behind the new
					// activity.
					var intent1 = new Intent(this, typeof(editstudy));
					intent1.PutExtra("studyId", studies[e.Position].Id);
					StartActivity(intent1);
				}
			};

			optionsModal.Show();
		}

		/// <summary>
		/// Runs each time the screen returns, so changes made in viewer, edit or creation screens
		/// show up here.
		/// </summary>
		protected override void OnResume( )
		{
			base.OnResume();
			navigationView.SetCheckedItem(Resource.Id.studies);
			flash.bll.StudyMaker sm = new bll.StudyMaker();
			// Reads fresh rows every time. The StudyMaker above is used only when some rows exist.
			studies = sc.Select().ToList();
			// With no studies, a dialog points either to the shop, when no packs exist, or to
			// study creation.
			if (studies.Count == 0)
			{
				Model.Crud.PackCrud pc = new Model.Crud.PackCrud();
				if (pc.Select().Count() == 0)
				{
					var dialog = new Dialog(this);
					dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
					dialog.SetContentView(Resource.Layout.SimpleModalTemplate);
					// Not cancelable, so its button is the only way to close it.
					dialog.SetCancelable(false);
					var closeBtn = dialog.FindViewById<Button>(Resource.Id.ModalBtn);
					dialog.FindViewById<TextView>(Resource.Id.ModalMessage).Text = "شما هنوز هیچ یادپکی در کتابخونه خودت نداری که بخوای ازش مطالعه بسازی! پس یه سری به فروشگاه بزن!";
					closeBtn.Text = "برو به فروشگاه";
					closeBtn.Click += (e, p) =>
					{
						dialog.Cancel();
						StartActivity(new Intent(this, typeof(shopHome)));
					};
					dialog.Show();
				}
				else
				{
					var dialog = new Dialog(this);
					dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
					dialog.SetContentView(Resource.Layout.SimpleModalTemplate);
					dialog.SetCancelable(false);
					var closeBtn = dialog.FindViewById<Button>(Resource.Id.ModalBtn);
					dialog.FindViewById<TextView>(Resource.Id.ModalMessage).Text = "شما هنوز هیچ مطالعه‌ای نساختی که بخوای بخونیش!";
					closeBtn.Text = "ساخت مطالعه";
					closeBtn.Click += (e, p) =>
					{
						dialog.Cancel();
						StartActivity(new Intent(this, typeof(choose)));
					};
					dialog.Show();
					
				}
			}
			else
			{
				bool isThereNewToday = false;
				// Only superWelvivik studies prepare a daily set; this may change stored rows, so
				// the list is fetched again below when any of them became ready.
				foreach (flash.Model.Table.Study item in studies.Where(p => p.learningType == learningModel.superWelvivik))
			    {
				    // Only a readyForStudy result marks that new cards were prepared.
				    if(sm.ProvideSuperWelvivikModelsForToday(item)==flash.Model.StudyStatusForNow.readyForStudy)
				    {
					    isThereNewToday=true;
				    }
			    }
			    if(isThereNewToday)
			    {
    				studies=sc.Select().ToList();
			    }
    
			}
            // Runs for empty and filled lists alike, so the list always shows the rows just read.
            list.Adapter = new studyListCustomAdapter(this, studies);
		}
		void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
		{
			// toNavigators stays null when the selected item has no matching case, so nothing is started.
			if (toNavigators != null)
			{
				StartActivity(toNavigators);
				OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
			}
			toNavigators = null;
		}
		void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
		{
			// Cleared first so that an id with no matching case leaves nothing pending.
			toNavigators = null;
			// Each case only chooses the target; nothing starts until the drawer has closed.
			switch (e.MenuItem.ItemId)
			{
				case Resource.Id.home:
					toNavigators = new Intent(this, typeof(MainActivity));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					
				case Resource.Id.accountInfo:
					toNavigators = new Intent(this, typeof(AccountInfo));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					
				case Resource.Id.library:
					toNavigators = new Intent(this, typeof(library));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					
				case Resource.Id.shop:
					toNavigators = new Intent(this, typeof(shopHome));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					
				case Resource.Id.help:
					toNavigators = new Intent(this, typeof(Raahnamaa));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					
				case Resource.Id.contactus:
					toNavigators = new Intent(this, typeof(flash.ContactUs));
					this.OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
					break;
					

			}
			// Closing the drawer leads to DrawerClosed, which starts the stored intent.
			drawerLayout.CloseDrawers();
		}
	}
}
