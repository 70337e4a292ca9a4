// Replacement for Blazored.Modal (not served by the package registry): only the members the module
// calls, plus the container component (ModalHost) and the registration (AddModal) for the host.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Blazored.Modal
{
    /// <summary>The parameters handed to the shown component, by parameter name.</summary>
    public class ModalParameters : Dictionary<string, object>;

    public class ModalOptions
    {
        /// <summary>
        /// Only Class is kept. Blazored.Modal's ModalOptions also has settings such as Position or
        /// HideHeader, which this stub lacks.
        /// </summary>
        public string? Class { get; set; }
    }

    /// <summary>One shown dialog; cascaded to the component it shows.</summary>
    public class BlazoredModalInstance
    {
        private readonly ModalService _service;

        internal BlazoredModalInstance(ModalService service, Type componentType, string title, ModalParameters parameters, ModalOptions options)
        {
            _service = service;
            ComponentType = componentType;
            Title = title;
            Parameters = parameters;
            Options = options;
        }

        public Type ComponentType { get; }
        public string Title { get; }
        public ModalParameters Parameters { get; }
        public ModalOptions Options { get; }

        public void Close() => _service.Close(this);
    }

    public static class ModalServiceCollectionExtensions
    {
        public static IServiceCollection AddModal(this IServiceCollection services) =>
            services.AddScoped<ModalService>().AddScoped<IModalService>(sp => sp.GetRequiredService<ModalService>());
    }
}

namespace Blazored.Modal.Services
{
    public interface IModalService
    {
        void Show<T>(string title, ModalOptions options) where T : IComponent;
        void Show<T>(string title, ModalParameters parameters, ModalOptions options) where T : IComponent;
    }

    public class ModalService : IModalService
    {
        private readonly List<BlazoredModalInstance> _modals = [];

        public IReadOnlyList<BlazoredModalInstance> Modals => _modals;

        public event Action? OnChanged;

        public void Show<T>(string title, ModalOptions options) where T : IComponent =>
            Show<T>(title, new ModalParameters(), options);

        /// <summary>
        /// Unlike Blazored.Modal, whose Show returns a reference the caller can await for the
        /// dialog's result, this Show returns nothing.
        /// </summary>
        public void Show<T>(string title, ModalParameters parameters, ModalOptions options) where T : IComponent
        {
            _modals.Add(new BlazoredModalInstance(this, typeof(T), title, parameters, options));
            OnChanged?.Invoke();
        }

        internal void Close(BlazoredModalInstance modal)
        {
            if (_modals.Remove(modal))
                OnChanged?.Invoke();
        }

        internal void CloseAll()
        {
            _modals.Clear();
            OnChanged?.Invoke();
        }
    }
}
