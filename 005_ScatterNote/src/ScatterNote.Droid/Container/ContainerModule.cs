/*
 * Registers the Android app's services, repositories and data store with the dependency container
 * when the module is loaded. Load binds the Android Context and the router, then initialises
 * Firebase before building the auth service and the Firestore repository. A local SQL repository
 * is created and initialised, and together with those same Firestore repository and auth service
 * instances it forms the single SqlFirestoreDataStore behind IDataStore. Because these objects are
 * bound with ToConstant, every resolve returns the exact instances that the data store also holds.
 */
using Android.Content;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Repositories;
using ScatterNote.Droid.Routing;
using MobileCore.Core.Container;
using MobileCore.Core.Converters;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Services;
using Xamarin.RevenueCat.Android.Extensions;
using System;
using Firebase;

namespace ScatterNote.Droid.Container
{
    public class ContainerModule : BaseContainerModule
    {
        /// <summary>
        /// The Android context given by the caller; Load binds it as a constant so other
        /// registrations can receive it.
        /// </summary>
        private readonly Context context;
        
        public ContainerModule(Context context)
        {
            this.context = context;
        }
        
        public override void Load()
        {
            try
            {
                // Droid
                Bind<Context>().ToConstant(context);
                
                // Utilities
                Bind<IRouter>().To<DroidRouter>().InSingletonScope();

                // =================================================================================================================== //
                // Services
                // =================================================================================================================== //
                
                FirebaseApp.InitializeApp(context);
                // Built directly rather than resolved, so one instance can be both registered and
                // passed to the data store.
                var authService = new AuthService();
                Bind<IAuthService>().ToConstant(authService).InSingletonScope();
                Bind<IToastService>().To<ToastService>().InSingletonScope();
                
                // =================================================================================================================== //
                // Repos
                // =================================================================================================================== //
                var firestoreRepository = new FirestoreRepository();
                Bind<IRepository>().ToConstant(firestoreRepository).InSingletonScope();

                // This repository is not bound in the container; it is reachable only through the
                // data store built below.
                var offlineRepository = new SqlRepository("");
                // Initialize runs before the repository is handed to the data store.
                offlineRepository.Initialize();
                
                // =================================================================================================================== //
                // DataStores
                // =================================================================================================================== //
                var dataStore = new SqlFirestoreDataStore(
                    offlineRepository,
                    firestoreRepository,
                    authService);
                
                Bind<IDataStore>().ToConstant(dataStore).InSingletonScope();

                // =================================================================================================================== //
           
                Bind<ISubscriptionService>().To<RevenueCatSubscriptionService>().InSingletonScope();
            }
            catch (Exception e)
            {
                // Rethrows unchanged, so a registration failure still reaches whoever loads the
                // module.
                throw;
            }


        }
    }
}
