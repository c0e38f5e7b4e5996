/*
 * Contract for a connection settings panel: its connection type and the parameters built from its
 * inputs.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.Samples.SampleAppCE.Controls.Connection
{
  internal interface IConnectionControl : IDisposable
  {
    ConnectionType ConnectionType { get; }
    IEnumerable<IConnectionParameter> ConnectionParameters { get; }
  }
}
