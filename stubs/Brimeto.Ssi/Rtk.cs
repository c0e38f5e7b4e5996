// Stand-in for the instrument SDK (see README): declarations the program uses, no vendor code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ssi.Interfaces.Gnss.Rtk
{
  public enum SurveyState
  {
    Ended,
    Started
  }

  public enum LinkParameterType
  {
    Cellular,
    ExternalRadio
  }

  public enum CorrectionDataSourceType
  {
    Ntrip,
    RtxViaSatellite
  }

  public enum RtkFeatureType
  {
    XFill
  }

  public enum XFillState
  {
    Inactive,
    Active
  }

  public interface ILinkParameter
  {
  }

  public interface ILinkParameterExternalRadioSettings : ILinkParameter
  {
    int Port { get; set; }
    int BaudRate { get; set; }
    int DataBits { get; set; }
    int StopBits { get; set; }
    Parity Parity { get; set; }
  }

  public interface ICorrectionDataSource
  {
  }

  public interface ICorrectionDataSourceNTRIPSettings : ICorrectionDataSource
  {
    string ServerAddress { get; set; }
    int ServerPort { get; set; }
    string MountPoint { get; set; }
    string User { get; set; }
    string Password { get; set; }
  }

  public interface ICorrectionDataSourceRtxViaSatelliteSettings : ICorrectionDataSource
  {
    TectonicPlate TectonicPlate { get; set; }

    /// <summary>Lists the plates near the coordinates (radians), nearest first.</summary>
    IAsyncResult BeginGetTectonicPlates(Coordinates coordinates, AsyncCallback callback);
    IEnumerable<TectonicPlateInfo> EndGetTectonicPlates(IAsyncResult asyncResult);
  }

  public interface IRtkFeature
  {
    RtkFeatureType Type { get; }
  }

  public class XFillStateChangedEventArgs : EventArgs
  {
    public XFillStateChangedEventArgs(XFillState state)
    {
      State = state;
    }

    public XFillState State { get; private set; }
  }

  public class SurveySettings
  {
    public SurveySettings(ILinkParameter linkParameter, ICorrectionDataSource correctionDataSource)
      : this(linkParameter, correctionDataSource, Enumerable.Empty<IRtkFeature>())
    {
    }

    public SurveySettings(ILinkParameter linkParameter, ICorrectionDataSource correctionDataSource,
                          IEnumerable<IRtkFeature> features)
    {
      LinkParameter = linkParameter;
      CorrectionDataSource = correctionDataSource;
      Features = features.ToArray();
    }

    public ILinkParameter LinkParameter { get; private set; }
    public ICorrectionDataSource CorrectionDataSource { get; private set; }
    public IEnumerable<IRtkFeature> Features { get; private set; }
  }

  public interface ISsiRtkSurvey
  {
    event EventHandler<XFillStateChangedEventArgs> XFillStateChanged;

    /// <summary>The settings of the last survey started, or null.</summary>
    SurveySettings SurveySettings { get; }
    SurveyState SurveyState { get; }

    IEnumerable<LinkParameterType> ListSupportedLinkParameterTypes();
    IEnumerable<CorrectionDataSourceType> ListSupportedCorrectionDataSourceTypes();
    ILinkParameter CreateLinkParameter(LinkParameterType type);
    ICorrectionDataSource CreateCorrectionDataSource(CorrectionDataSourceType type);
    IEnumerable<RtkFeatureType> ListSupportedRtkFeatureTypes(CorrectionDataSourceType type);
    IRtkFeature CreateRtkFeature(RtkFeatureType type);
    void StartSurvey(SurveySettings settings);
    void EndSurvey();
  }
}
