/*
 * Keeps a registry of service objects keyed by type behind IServiceProvider. AddService stores one
 * instance per type after checking that the object is assignable to that type, GetService looks it
 * up, and RemoveService drops it.
 */
using System;
using System.Collections.Generic;

namespace GameOfLife
{
	public class AppServiceProvider : IServiceProvider
	{
		 readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
	 
		 public object GetService(Type serviceType)
		 {
		  if (serviceType == null)
		  {
		   throw new ArgumentNullException("serviceType");
		  }
	 
		  // An unregistered type returns null.
		  object service;
		  services.TryGetValue(serviceType, out service);
		  return service;
		 }
	 
		 public void AddService(Type serviceType, object service)
		 {
		  if (serviceType == null)
		  {
		   throw new ArgumentNullException("serviceType");
		  }
	 
		  if (service == null)
		  {
		   throw new ArgumentNullException("service");
		  }
	 
		  if (!serviceType.IsAssignableFrom(service.GetType()))
		  {
		   throw new ArgumentException("service does not match the specified serviceType");
		  }
	 
		  // Dictionary.Add throws ArgumentException if the type is already registered, so
		  // replacing a service needs RemoveService first.
		  services.Add(serviceType, service);
		 }
	 
		 public void RemoveService(Type serviceType)
		 {
		  if (serviceType == null)
		  {
		   throw new ArgumentNullException("serviceType");
		  }
	 
		  // Removing a type that was never registered does nothing.
		  services.Remove(serviceType);
		 }

	}
}
