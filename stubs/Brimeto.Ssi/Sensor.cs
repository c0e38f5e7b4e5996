// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Configuration;
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi
{
  /// <summary>
  /// An instrument created by a driver. Its features are reached through GetInterface.
  /// </summary>
  public interface ISensor : IDisposable
  {
    event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

    ConnectionState ConnectionState { get; }

    IAsyncResult BeginConnect(ConnectionSettings settings, AsyncCallback callback);
    void EndConnect(IAsyncResult asyncResult);
    IAsyncResult BeginCancelConnect(AsyncCallback callback);
    void EndCancelConnect(IAsyncResult asyncResult);
    IAsyncResult BeginDisconnect(DisconnectMode mode, AsyncCallback callback);
    void EndDisconnect(IAsyncResult asyncResult);

    /// <summary>Returns null when the sensor does not offer the interface.</summary>
    T GetInterface<T>() where T : class;
    T GetInterface<T>(string key) where T : class;

    IEnumerable<ConnectionType> ListSupportedConnectionTypes();
    DisconnectMode[] ListSupportedDisconnectModes();
    bool IsSupported(ConnectionType type, ConnectionParameterType parameter);
    IConnectionParameter CreateConnectionParameter(ConnectionParameterType type);
  }
}

namespace Brimeto.Ssi.Configuration
{
  public enum DisconnectMode
  {
    Normal,
    PowerOff
  }
}
