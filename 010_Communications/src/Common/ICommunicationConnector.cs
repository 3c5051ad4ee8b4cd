/*
 * Contract for a connection provider: initialised from a settings dictionary, then opened and
 * closed, with settings validation, hardware checks, connection search, and events reporting
 * errors, state and settings updates.
 */
using System;
using CommonTools.CommonHandlers;

namespace Communications.Common
{
	public interface ICommunicationConnector
	{
    void Init(DataValueTypeDictionary settings);
    bool Open(bool ignoreReceivedData_);
		bool IsCommunicationSettingsValid();
    bool IsHardwareAvailable();
    void Close();
    void Shutdown();
    String Name
    {
      get;
    }
    ICommunicationAsync Communication
    {
      get;
    }
    CommunicationType.EType CommunicationType
    {
      get;
    }
    event ComminicationDefinitions.ShowError ShowError;
    event ComminicationDefinitions.ShowState ShowState;
    event ComminicationDefinitions.UpdateCommunicationSettings UpdateCommunicationSettings;
    bool SearchConnection();    
	}
}
