/*
 * Tests the notebook data store against its local SQL repository and its Firestore repository, and
 * also tests the notebook list view models and the in-memory demo repository. StoreTests sets up
 * the container for each test. It binds auth, the error sink, unpaid billing and the Firestore
 * repository, then clears and re-creates the local database and deletes the saved Firestore file.
 * Only then does it build and bind the store, so view models resolved later get this same store.
 * Tests seed one side directly through sql or firestore, act through the store, then check both
 * sides and errors.Reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MobileCore.Core.Container;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using Plugin.CloudFirestore;
using ScatterNote.Core.ViewModels;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Models;
using ScatterNote.Data.Repositories;
using Xamarin.Essentials;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The data store as the app joins it, on a fresh local database and an empty Firestore for each test.</summary>
    public abstract class StoreTests
    {
        protected readonly MemAuthService auth = new MemAuthService();
        protected readonly Fakes.Errors errors = new Fakes.Errors();
        protected readonly SqlRepository sql = new SqlRepository("");
        protected readonly FirestoreRepository firestore = new FirestoreRepository();
        protected readonly SqlFirestoreDataStore store;

        protected StoreTests()
        {
            Fakes.Container(auth, new Fakes.Router());
            DependencyContainer.BindInstance<IErrorService>(errors);
            DependencyContainer.BindInstance<ISubscriptionService>(new Fakes.Unpaid());
            DependencyContainer.BindInstance<IRepository>(firestore);
            // Clear comes before Initialize so the tables are re-created empty instead of keeping
            // rows from an earlier test.
            sql.Clear();
            sql.Initialize();
            // Deletes the file kept in the Personal folder before the store is built, so the
            // Firestore side starts empty for this test.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "firestore.json"));
            store = new SqlFirestoreDataStore(sql, firestore, auth);
            // Bound only after construction, so any view model resolved from the container during
            // a test works on this store instance.
            DependencyContainer.BindInstance<IDataStore>(store);
        }
    }

    /// <summary>The data store's two sides, offline and online, and the lists built on them.</summary>
    public class DataTests : StoreTests
    {
        /// <summary>
        /// Gets one entry for each emission of WhenGetNotebooks, holding that emission's names
        /// joined by commas, so a test can check how many lists the store published and what each
        /// one held.
        /// </summary>
        readonly List<string> listed = new List<string>();

        public DataTests()
        {
            store.WhenGetNotebooks.Subscribe(notebooks => listed.Add(string.Join(", ", notebooks.Select(x => x.Name))));
        }

        [Fact]
        public async Task LocalNotebooksComeFirstThenFirestoresAreCached()
        {
            await sql.AddNotebook(new NotebookModel { Id = "cached", Name = "Cached", Updated = DateTime.Now });
            await firestore.AddNotebook(new NotebookModel { Name = "Online", Updated = DateTime.Now });

            // Cached exists only locally and Online only in Firestore. The expected two entries
            // show that the store publishes the local list first and then Firestore's list, and
            // afterwards the local database holds both.
            await store.GetNotebooks();

            Assert.Equal(new[] { "Cached", "Online" }, listed);
            Assert.Equal(new[] { "Cached", "Online" }, (await sql.GetNotebooks()).Select(x => x.Name));
            Assert.Empty(errors.Reported);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task TheNewerCopyOfANotebookIsWrittenToTheOtherSide(bool localIsNewer)
        {
            // AddNotebook through the store writes to both sides and fills in notebook.Id, which
            // the newer copy keeps through the copy constructor.
            var notebook = new NotebookModel { Name = "Old", Updated = DateTime.Now };
            await store.AddNotebook(notebook);
            var newer = new NotebookModel(notebook) { Name = "New", Updated = notebook.Updated.Value.AddMinutes(1) };
            // Only one side gets the copy that is one minute newer; after GetNotebooks both sides
            // must hold New, whichever side was ahead.
            await (localIsNewer ? (IRepository)sql : firestore).UpdateNotebook(newer);

            await store.GetNotebooks();

            Assert.Equal("New", (await sql.GetNotebook(notebook.Id)).Name);
            Assert.Equal("New", (await firestore.GetNotebook(notebook.Id)).Name);
            Assert.Empty(errors.Reported);
        }

        [Fact]
        public async Task OfflineTheStoreKeepsAndServesLocalData()
        {
            await store.AddNotebook(new NotebookModel { Name = "Saved online", Updated = DateTime.Now });
            // Network access is static, so the finally block restores it even when an assertion
            // fails, keeping later tests online.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                await store.AddNotebook(new NotebookModel { Name = "Saved offline", Updated = DateTime.Now });
                await store.GetNotebooks();
                // Confirms the Firestore side really refuses while offline, so the list above can
                // only have come from the local side.
                await Assert.ThrowsAsync<NoInternetException>(() => firestore.GetNotebooks());
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }

            // Offline, the store publishes once, from the local list holding both notebooks, and
            // the notebook saved offline has not reached Firestore.
            Assert.Equal(new[] { "Saved offline, Saved online" }, listed);
            Assert.Equal(new[] { "Saved online" }, (await firestore.GetNotebooks()).Select(x => x.Name));
            Assert.Empty(errors.Reported);
        }

        [Fact]
        public async Task SigningOutClearsTheLocalDatabase()
        {
            await store.AddNotebook(new NotebookModel { Name = "Mine", Updated = DateTime.Now });

            // Logging out and back in is what empties the local database; the Firestore copy
            // stays.
            auth.Logout();
            await auth.Login("frodo@shire.me", "secret", null);

            Assert.Empty(await sql.GetNotebooks());
            Assert.Single(await firestore.GetNotebooks());
        }

        [Fact]
        public async Task FirestoreGivesTheUsersUnarchivedItemsInOrder()
        {
            // z is archived and must be dropped; the expected c, a, b puts the favourite first,
            // then the rest by name.
            foreach (var (name, favourite, archived) in new[] { ("b", false, false), ("c", true, false), ("a", false, false), ("z", true, true) })
                await firestore.AddNotebook(new NotebookModel { Name = name, Favorite = favourite, Archived = archived });
            // Added straight to the collection under another UserID, so it must not appear among
            // this user's notebooks.
            await CrossCloudFirestore.Current.Instance.Collection("notebook").AddAsync(new NotebookModel { Name = "Sam's", UserID = "sam" });
            var bilbo = new NoteModel { Name = "Bilbo" };
            await firestore.AddNote("lotr", bilbo);
            await firestore.AddNote("lotr", new NoteModel { Name = "Archived", Archived = true });
            await firestore.AddNote("breaking bad", new NoteModel { Name = "Walter" });

            // The name change exists only on the object; UpdateNotePosition must write X but not
            // the name, as the assertion below shows.
            bilbo.Name = "not saved by a position update";
            bilbo.X = 5;
            await firestore.UpdateNotePosition(bilbo);

            Assert.Equal(new[] { "c", "a", "b" }, (await firestore.GetNotebooks()).Select(x => x.Name));
            // GetNotes for lotr leaves out both the archived note and the note filed under another
            // notebook.
            var note = Assert.Single(await firestore.GetNotes("lotr"));
            Assert.Equal(("Bilbo", 5f), (note.Name, note.X));
        }

        [Fact]
        public async Task NotebooksListsTheNewestUnarchivedNotebooks()
        {
            // LotR is stored on both sides an hour old, then Firestore alone gets a newer renamed
            // copy; Archived goes to both sides, and Breaking Bad only to Firestore.
            var lotr = new NotebookModel { Name = "LotR", Updated = DateTime.Now.AddHours(-1) };
            await store.AddNotebook(lotr);
            await firestore.UpdateNotebook(new NotebookModel(lotr) { Name = "The Lord of the Rings", Updated = DateTime.Now });
            await store.AddNotebook(new NotebookModel { Name = "Archived", Archived = true, Updated = DateTime.Now });
            await firestore.AddNotebook(new NotebookModel { Name = "Breaking Bad", Updated = DateTime.Now });

            var notebooks = DependencyContainer.Get<NotebooksViewModel>();
            await notebooks.Start();

            // The first emission is the local list without the archived notebook and the second is
            // Firestore's list; the view model ends with Firestore's name for the notebook and no
            // archived entry.
            Assert.Equal(new[] { "LotR", "Breaking Bad, The Lord of the Rings" }, listed);
            Assert.Equal(new[] { "The Lord of the Rings", "Breaking Bad" }, notebooks.Notebooks.Select(x => x.Name));
            Assert.Empty(errors.Reported);
        }

        [Fact]
        public async Task TheListKeepsFavouritesFirstThenNamesAndAnArchivedNotebookLeavesIt()
        {
            foreach (var (name, favourite) in new[] { ("b", false), ("a", false), ("c", true) })
                await store.AddNotebook(new NotebookModel { Name = name, Favorite = favourite, Updated = DateTime.Now });
            var notebooks = DependencyContainer.Get<NotebooksViewModel>();
            await notebooks.Start();
            Assert.Equal(new[] { "c", "a", "b" }, notebooks.Notebooks.Select(x => x.Name));

            // as the board's drawer archives it
            await DependencyContainer.Get<Core.ViewModels.Notebook.NotebookViewModel>().ArchiveNotebook(notebooks.Notebooks[1]);
            await notebooks.Start();

            Assert.Equal(new[] { "c", "b" }, notebooks.Notebooks.Select(x => x.Name));
            // Three notebooks were added, and Firestore now lists two, since GetNotebooks leaves
            // archived ones out.
            Assert.Equal(2, (await firestore.GetNotebooks()).Count());
            Assert.Empty(errors.Reported);
        }

        [Fact]
        public async Task MemoryRepositoryGivesBackTheDemoData()
        {
            var repository = new MemoryRepository();

            // MockRepositories fills the repository with demo data and returns its Lord of The
            // Rings notebook, whose 12 notes and 12 connections are checked below.
            var lotr = await repository.MockRepositories<NotebookModel, NoteModel, ConnectionModel>();

            Assert.Equal("Lord of The Rings", (await repository.GetNotebook(lotr.Id)).Name);
            var connections = (await repository.GetConnections(lotr.Id)).ToList();
            Assert.Equal((12, 12), ((await repository.GetNotes(lotr.Id)).Count(), connections.Count));
            Assert.Equal("Carried In The Hobbit", (await repository.GetConnection(connections[1].Id)).Name);
            // Following the second connection's Note2Id must lead to an existing note, the Ring.
            Assert.Equal("Ring", (await repository.GetNote(connections[1].Note2Id)).Name);
        }
    }
}
