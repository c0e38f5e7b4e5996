// Stand-in instrument (see README): the RTK survey of the GNSS receiver. It keeps the settings of
// the survey it runs and its state; no correction stream is received here. For RTX it knows each
// tectonic plate roughly, as a circle on the globe, and measures how far a position is from it.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;

namespace Brimeto.Ssi.Driver.StandIn
{
  internal sealed class RtkSurvey : SensorPart, ISsiRtkSurvey
  {
    private readonly object _sync = new object();
    private SurveySettings _settings;
    private SurveyState _state = SurveyState.Ended;

    public RtkSurvey(StandInSensor sensor)
      : base(sensor)
    {
    }

    public event EventHandler<XFillStateChangedEventArgs> XFillStateChanged;

    public SurveySettings SurveySettings
    {
      get
      {
        lock (_sync)
          return _settings;
      }
    }

    public SurveyState SurveyState
    {
      get
      {
        lock (_sync)
          return _state;
      }
    }

    public IEnumerable<LinkParameterType> ListSupportedLinkParameterTypes()
    {
      return (LinkParameterType[])Enum.GetValues(typeof(LinkParameterType));
    }

    public IEnumerable<CorrectionDataSourceType> ListSupportedCorrectionDataSourceTypes()
    {
      return (CorrectionDataSourceType[])Enum.GetValues(typeof(CorrectionDataSourceType));
    }

    public ILinkParameter CreateLinkParameter(LinkParameterType type)
    {
      switch (type)
      {
        case LinkParameterType.Cellular:
          return new CellularLink();
        case LinkParameterType.ExternalRadio:
          return new ExternalRadioLink();
        default:
          throw new NotSupportedException(string.Format("The receiver has no {0} link.", type));
      }
    }

    public ICorrectionDataSource CreateCorrectionDataSource(CorrectionDataSourceType type)
    {
      switch (type)
      {
        case CorrectionDataSourceType.Ntrip:
          return new NtripSource();
        case CorrectionDataSourceType.RtxViaSatellite:
          return new RtxSource();
        default:
          throw new NotSupportedException(string.Format("The receiver takes no {0} corrections.", type));
      }
    }

    /// <summary>XFill bridges gaps in the corrections of an NTRIP survey.</summary>
    public IEnumerable<RtkFeatureType> ListSupportedRtkFeatureTypes(CorrectionDataSourceType type)
    {
      return type == CorrectionDataSourceType.Ntrip ? new[] { RtkFeatureType.XFill } : new RtkFeatureType[0];
    }

    public IRtkFeature CreateRtkFeature(RtkFeatureType type)
    {
      return new Feature(type);
    }

    /// <exception cref="ArgumentException">The link or the corrections are missing.</exception>
    public void StartSurvey(SurveySettings settings)
    {
      if (settings == null)
        throw new ArgumentNullException("settings");
      Sensor.RequireConnected();
      if (settings.LinkParameter == null || settings.CorrectionDataSource == null)
        throw new ArgumentException("A survey needs a link and a correction source.");
      var unsupported = settings.Features.Select(f => f.Type)
                                .Except(ListSupportedRtkFeatureTypes(SourceType(settings.CorrectionDataSource)))
                                .ToArray();
      if (unsupported.Any())
        throw new NotSupportedException(string.Format("{0} cannot be used with these corrections.", unsupported[0]));
      // A survey that runs already is ended first, so it restarts with the new settings.
      Stop();
      lock (_sync)
      {
        _settings = settings;
        _state = SurveyState.Started;
      }
      if (HasXFill(settings))
        Raise(XFillStateChanged, new XFillStateChangedEventArgs(XFillState.Active));
    }

    public void EndSurvey()
    {
      lock (_sync)
      {
        if (_state != SurveyState.Started)
          throw new InvalidOperationException("No survey is running.");
      }
      Stop();
    }

    public override void Stop()
    {
      lock (_sync)
      {
        if (_state != SurveyState.Started)
          return;
        _state = SurveyState.Ended;
      }
      if (HasXFill(_settings))
        Raise(XFillStateChanged, new XFillStateChangedEventArgs(XFillState.Inactive));
    }

    private static bool HasXFill(SurveySettings settings)
    {
      return settings.Features.Any(f => f.Type == RtkFeatureType.XFill);
    }

    private static CorrectionDataSourceType SourceType(ICorrectionDataSource source)
    {
      return source is ICorrectionDataSourceNTRIPSettings ? CorrectionDataSourceType.Ntrip : CorrectionDataSourceType.RtxViaSatellite;
    }

    private sealed class CellularLink : ILinkParameter
    {
    }

    private sealed class ExternalRadioLink : ILinkParameterExternalRadioSettings
    {
      public ExternalRadioLink()
      {
        BaudRate = 38400;
        DataBits = 8;
        StopBits = 1;
      }

      public int Port { get; set; }
      public int BaudRate { get; set; }
      public int DataBits { get; set; }
      public int StopBits { get; set; }
      public Parity Parity { get; set; }
    }

    private sealed class NtripSource : ICorrectionDataSourceNTRIPSettings
    {
      public string ServerAddress { get; set; }
      public int ServerPort { get; set; }
      public string MountPoint { get; set; }
      public string User { get; set; }
      public string Password { get; set; }
    }

    /// <summary>
    /// A tectonic plate as a circle on the globe: its centre (degrees) and radius (metres), roughly
    /// covering the plate.
    /// </summary>
    private static readonly Tuple<TectonicPlate, double, double, double>[] Plates =
    {
      Tuple.Create(TectonicPlate.African, 5.0, 20.0, 4500000.0),
      Tuple.Create(TectonicPlate.Antarctic, -80.0, 0.0, 3500000.0),
      Tuple.Create(TectonicPlate.Arabian, 23.0, 45.0, 1200000.0),
      Tuple.Create(TectonicPlate.Australian, -25.0, 135.0, 3000000.0),
      Tuple.Create(TectonicPlate.Caribbean, 15.0, -75.0, 900000.0),
      Tuple.Create(TectonicPlate.Cocos, 8.0, -95.0, 800000.0),
      Tuple.Create(TectonicPlate.Eurasian, 55.0, 60.0, 4500000.0),
      Tuple.Create(TectonicPlate.Indian, 15.0, 78.0, 2000000.0),
      Tuple.Create(TectonicPlate.JuanDeFuca, 46.0, -128.0, 300000.0),
      Tuple.Create(TectonicPlate.Nazca, -20.0, -90.0, 1800000.0),
      Tuple.Create(TectonicPlate.NorthAmerican, 50.0, -100.0, 4500000.0),
      Tuple.Create(TectonicPlate.Pacific, 0.0, -150.0, 6500000.0),
      Tuple.Create(TectonicPlate.Philippine, 20.0, 133.0, 1000000.0),
      Tuple.Create(TectonicPlate.Scotia, -58.0, -45.0, 700000.0),
      Tuple.Create(TectonicPlate.SouthAmerican, -15.0, -60.0, 3500000.0)
    };

    /// <summary>Plates nearer than this to a position are listed.</summary>
    public const double NearPlate = 2000000;

    private const double EarthRadius = 6371000;

    /// <summary>
    /// The plates within 2000 km of the coordinates (radians), nearest first; the distance is 0 on
    /// a plate.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">The coordinates are not radians on the globe.</exception>
    public static IEnumerable<TectonicPlateInfo> PlatesNear(Coordinates coordinates)
    {
      if (Math.Abs(coordinates.Latitude) > Math.PI / 2 || Math.Abs(coordinates.Longitude) > 2 * Math.PI)
        throw new ArgumentOutOfRangeException("coordinates", "Latitude and longitude are radians, latitude -π/2 to π/2.");
      return Plates.Select(plate =>
                   {
                     var centreLatitude = plate.Item2 * Math.PI / 180;
                     var centreLongitude = plate.Item3 * Math.PI / 180;
                     var angle = Math.Acos(Math.Max(-1, Math.Min(1, Math.Sin(coordinates.Latitude) * Math.Sin(centreLatitude)
                                                                  + Math.Cos(coordinates.Latitude) * Math.Cos(centreLatitude)
                                                                  * Math.Cos(coordinates.Longitude - centreLongitude))));
                     var beyond = angle * EarthRadius - plate.Item4;
                     return new TectonicPlateInfo(plate.Item1, beyond <= 0, Math.Round(Math.Max(0, beyond)));
                   })
                   .Where(info => info.Distance < NearPlate)
                   .OrderBy(info => info.Distance)
                   .ToArray();
    }

    private sealed class RtxSource : ICorrectionDataSourceRtxViaSatelliteSettings
    {
      public TectonicPlate TectonicPlate { get; set; }

      public IAsyncResult BeginGetTectonicPlates(Coordinates coordinates, AsyncCallback callback)
      {
        if (coordinates == null)
          throw new ArgumentNullException("coordinates");
        return Async.Begin(() => PlatesNear(coordinates), callback);
      }

      public IEnumerable<TectonicPlateInfo> EndGetTectonicPlates(IAsyncResult asyncResult)
      {
        return Async.End<IEnumerable<TectonicPlateInfo>>(asyncResult);
      }
    }

    private sealed class Feature : IRtkFeature
    {
      public Feature(RtkFeatureType type)
      {
        Type = type;
      }

      public RtkFeatureType Type { get; private set; }
    }
  }
}
