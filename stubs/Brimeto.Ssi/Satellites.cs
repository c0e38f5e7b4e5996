// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Interfaces.Gnss.Satellites
{
  public enum SatelliteType
  {
    GPS,
    Glonass,
    Galileo,
    BeiDou,
    QZSS
  }

  /// <summary>Azimuth and elevation in radians.</summary>
  public interface ISatellite
  {
    int Number { get; }
    SatelliteType SatelliteType { get; }
    char SatelliteTypeChar { get; }
    double Azimuth { get; }
    double Elevation { get; }
    bool Enabled { get; }
  }

  public interface ISatelliteContainer
  {
    IEnumerable<ISatellite> Satellites { get; }
  }

  public class SatelliteUpdateEventArgs : EventArgs
  {
    public SatelliteUpdateEventArgs(ISatelliteContainer satelliteContainer)
    {
      SatelliteContainer = satelliteContainer;
    }

    public ISatelliteContainer SatelliteContainer { get; private set; }
  }

  public enum SatelliteMaskParameterType
  {
    MinElevation,
    TrackGPS,
    TrackGlonass,
    TrackGalileo,
    TrackBeiDou,
    TrackQZSS
  }

  public interface ISatelliteMaskParameter
  {
  }

  /// <summary>Degrees above the horizon.</summary>
  public interface ISatelliteMaskParameterMinElevation : ISatelliteMaskParameter
  {
    double MinElevationMinimum { get; }
    double MinElevationMaximum { get; }
    double MinElevation { get; set; }
  }

  public interface ISatelliteMaskParameterTrackGPS : ISatelliteMaskParameter
  {
    bool TrackGPS { get; set; }
  }

  public interface ISatelliteMaskParameterTrackGlonass : ISatelliteMaskParameter
  {
    bool TrackGlonass { get; set; }
  }

  public interface ISatelliteMaskParameterTrackGalileo : ISatelliteMaskParameter
  {
    bool TrackGalileo { get; set; }
  }

  public interface ISatelliteMaskParameterTrackBeiDou : ISatelliteMaskParameter
  {
    bool TrackBeiDou { get; set; }
  }

  public interface ISatelliteMaskParameterTrackQZSS : ISatelliteMaskParameter
  {
    bool TrackQZSS { get; set; }
  }

  public class SatelliteMask
  {
    public SatelliteMask(IEnumerable<ISatelliteMaskParameter> parameters)
    {
      Parameters = parameters.ToArray();
    }

    public IEnumerable<ISatelliteMaskParameter> Parameters { get; private set; }
  }

  public interface ISsiSatellites
  {
    event EventHandler<SatelliteUpdateEventArgs> SatellitesUpdate;
    event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

    StreamingState CurrentStreamingState { get; }

    IEnumerable<SatelliteType> ListSupportedSatelliteTypes();
    IEnumerable<SatelliteMaskParameterType> ListSupportedSatelliteMaskParameterTypes();
    ISatelliteMaskParameter CreateSatelliteMaskParameter(SatelliteMaskParameterType type);
    IAsyncResult BeginStartSatelliteStreaming(AsyncCallback callback);
    void EndStartSatelliteStreaming(IAsyncResult asyncResult);
    IAsyncResult BeginStopSatelliteStreaming(AsyncCallback callback);
    void EndStopSatelliteStreaming(IAsyncResult asyncResult);
    IAsyncResult BeginSetSatelliteMask(SatelliteMask mask, AsyncCallback callback);
    void EndSetSatelliteMask(IAsyncResult asyncResult);
    void SetSatelliteEnabled(ISatellite satellite, bool enabled);
  }
}
