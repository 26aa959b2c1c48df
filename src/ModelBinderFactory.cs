/*
 * Supplies the shared binder factory with this plug-in's complex-type binder, built from the
 * registered content serializer and the logger factory. AddLorviTix registers it as a singleton,
 * and the hardware services return it from GetModelBinderFactory.
 */
using System;
using System.Reflection;
using VelraTro.Security;
using VelraTro.Security.Hardware.LorviTix;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using VelraTro.Security.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <inheritdoc />
    internal class ModelBinderFactory : VelraTro.Security.ModelBinderFactory, Abstractions.IModelBinderFactory
    {
        private readonly IServiceProvider _provider;
        private readonly ILoggerFactory _loggerFactory;

        public ModelBinderFactory(IServiceProvider provider, ILoggerFactory loggerFactory)
        {
            _provider = provider;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Resolves the serializer on every call and builds a new binder for each parameter.
        /// </summary>
        public override VelraTro.Security.ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo)
        {
            var serializer = _provider.GetService<Abstractions.IContentSerializer>();
            return new ModelBinding.ComplexTypeModelBinder(parameterInfo, serializer, _loggerFactory);
        }
    }
}
