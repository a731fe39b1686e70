// Stand-in for Autofac.Extras.CommonServiceLocator (not served here): a CommonServiceLocator
// locator that resolves from the Autofac container App builds.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace Autofac.Extras.CommonServiceLocator;

public class AutofacServiceLocator : ServiceLocatorImplBase
{
    private readonly IComponentContext _container;

    public AutofacServiceLocator(IComponentContext container)
    {
        _container = container ?? throw new ArgumentNullException(nameof(container));
    }

    protected override object DoGetInstance(Type serviceType, string key)
    {
        return key is null ? _container.Resolve(serviceType) : _container.ResolveNamed(key, serviceType);
    }

    protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
    {
        Type enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
        return ((System.Collections.IEnumerable)_container.Resolve(enumerableType)).Cast<object>();
    }
}
