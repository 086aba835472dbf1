using Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Base contract for Document Model.  Inheriting class would bind any services one would want to populate..
    /// </summary>
    public abstract class ViewerDataModel
    {
        /// <summary>
        /// Links one service instance to its property setter, optional validator and optional
        /// post-populate callback. It has no Equals override, so the HashSet compares contracts by
        /// reference.
        /// </summary>
        private class ServiceContract
        {
            public Interfaces.IViewerServiceModel viewerServiceContract;
            public Action<object> setAction;
            public Func<object, ModelState> validation;
            public Action<object> OnModelPopulated { get; set; }
            public object ResponseModel;
        }

        /// <summary>
        /// Contracts are walked in Populate, Validate and PostPopulate. HashSet enumeration order
        /// is not guaranteed, so no step may depend on binding order.
        /// </summary>
        private HashSet<ServiceContract> _ServiceContracts = new HashSet<ServiceContract>();
        /// <summary>
        /// This is the set sent to the data provider. A service instance added twice is requested
        /// only once.
        /// </summary>
        private HashSet<Interfaces.IViewerServiceModel> _ViewerModelServices = new HashSet<Interfaces.IViewerServiceModel>();
        private HashSet<Interfaces.IViewerServiceModel> _InvalidServiceProviders = new HashSet<Interfaces.IViewerServiceModel>();

        /// <summary>
        /// Returns TRUE if validation ran and none of the services reported errors.
        /// </summary>
        public bool IsValid
        {
            // Errors is null until Populate has run Validate, so IsValid is false before
            // population and not merely empty.
            get
            {
                if (Errors != null)
                    return Errors.Count == 0;
                return false;
            }
        }
        public IReadOnlyCollection<Error> Errors;

        /// <summary>
        /// Binds up the services for data population.  You can only bind services once.
        /// </summary>
        protected abstract void BindDataServices();

        /// <summary>
        /// The call below is virtual and runs before any subclass constructor body. Overrides
        /// therefore cannot rely on subclass fields that are set in a constructor.
        /// </summary>
        protected ViewerDataModel()
        {
            BindDataServices();
        }

        /// <summary>
        /// This is used internally by addins to add external service requests.
        /// </summary>
        public void BindAdditionalServices(IEnumerable<ExternalServiceContract> _externalServiceContracts)
        {
            // External contracts carry neither a setter nor a validator. Their responses reach the
            // add-in only through PostPopulate and never add to Errors.
            foreach (var contract in _externalServiceContracts)
            {
                var serviceProvider = contract.viewerServiceContract;
                _ViewerModelServices.Add(serviceProvider);

                _ServiceContracts.Add(new ServiceContract
                {
                    viewerServiceContract = serviceProvider,
                    OnModelPopulated = (o) => contract.OnModelPopulated(o)
                });
            }
        }

        /// <summary>
        /// The cast to T inside the lambdas happens at populate time. If the provider returns a
        /// response of another type, the cast throws there and not here.
        /// </summary>
        internal void BindService<T>(Interfaces.IViewerServiceModel serviceProvider, Action<T> setAction)
        {
            _ViewerModelServices.Add(serviceProvider);

            Func<T, ModelState> validation = null;
            // Validation is attached only when the provider validates its own response type.
            // Services without it never make the model invalid.
            if (serviceProvider is Interfaces.IValidateModel<T> validateModel)
            {
                validation = (o) =>
                {
                    // Each validation gets a fresh ModelState, so errors from one service never
                    // carry into another.
                    ModelState state = new ModelState();
                    return validateModel.ValidateModel(state, o);
                };
            }

            _ServiceContracts.Add(new ServiceContract
            {
                viewerServiceContract = serviceProvider,
                setAction = (o) => setAction((T)o),
                validation = validation is null ? null : (response) => validation((T)response)
            });
        }

        /// <summary>
        /// Called right before the PopulateMethod is called.  Can be overridden to add additional steps to take before populating the document model.
        /// </summary>
        /// <param name="documentInfo"></param>
        public virtual void PrePopulate(DocumentRequest documentInfo)
        {
        }
        /// <summary>
        /// Call this after Populate. Before that, every ResponseModel is still null and callbacks
        /// receive null.
        /// </summary>
        public void PostPopulate()
        {
            foreach (var contract in _ServiceContracts)
            {
                if (contract.OnModelPopulated != null)
                {
                    contract.OnModelPopulated(contract.ResponseModel);
                }
            }
        }

        private void Validate()
        {
            List<Error> errorList = new List<Error>();
            foreach (var contract in _ServiceContracts)
            {
                if (contract.validation != null)
                {
                    // A contract with no result from the provider is validated with a null
                    // response.
                    ModelState state = contract.validation(contract.ResponseModel);
                    if (state.IsValid == false)
                    {
                        _InvalidServiceProviders.Add(contract.viewerServiceContract);
                        errorList.AddRange(state.Errors);
                    }
                }
            }
            // This is replaced on every Validate. Errors always holds only the latest run, and an
            // empty list means valid.
            Errors = errorList.AsReadOnly();
        }

        /// <summary>
        /// Process the WebApplicationRequest of each service and has the ability to populate itself with whatever service data it offers.
        /// </summary>
        public void Populate(Interfaces.IServiceDataProvider provider, DocumentRequest documentRequest)
        {
            // The provider gets the distinct service instances. Results are matched back to
            // contracts by reference equality, and the first matching contract wins.
            var results = provider.PopulateServiceModel(_ViewerModelServices, documentRequest);
            foreach (var serviceResult in results)
            {
                foreach (var service in _ServiceContracts)
                {
                    if (serviceResult.Service == service.viewerServiceContract)
                    {
                        // The response is kept even when there is no setter, so that Validate and
                        // PostPopulate can still use it.
                        service.ResponseModel = serviceResult.ResponseModel;
                        if (service.setAction != null)
                        {
                            service.setAction(serviceResult.ResponseModel);
                        }
                        break;
                    }
                }
            }
            // Validation runs only after every result has been assigned, because validators read
            // the stored responses.
            Validate();
        }
    }
}
