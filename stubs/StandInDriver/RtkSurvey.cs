// Stand-in instrument (see README): the RTK survey of the GNSS receiver. It keeps the settings of
// the survey it runs and its state; no correction stream is received here.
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

    /// <exception cref="ArgumentException">The link or the corrections are missing or incomplete.</exception>
    public void StartSurvey(SurveySettings settings)
    {
      if (settings == null)
        throw new ArgumentNullException("settings");
      Sensor.RequireConnected();
      if (settings.LinkParameter == null || settings.CorrectionDataSource == null)
        throw new ArgumentException("A survey needs a link and a correction source.");
      var ntrip = settings.CorrectionDataSource as ICorrectionDataSourceNTRIPSettings;
      if (ntrip != null && (string.IsNullOrEmpty(ntrip.ServerAddress) || string.IsNullOrEmpty(ntrip.MountPoint)))
        throw new ArgumentException("An NTRIP source needs the server address and the mount point.");
      if (ntrip != null && (ntrip.ServerPort < 1 || ntrip.ServerPort > 65535))
        throw new ArgumentOutOfRangeException("settings", ntrip.ServerPort, "The NTRIP server port is 1 to 65535.");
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
