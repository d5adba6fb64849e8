// Stand-in for the host's extensibility assembly: the writer the host hands each MS/MS spectrum to.
using System;
using System.Collections.Generic;

namespace Nonlinear.Extensibility
{
    public interface IExtensibilityDataWriter : IDisposable
    {
        void Write(IDictionary<string, object> msmsTrace);
    }
}
