// PUN Log Levels

public enum PhotonLogLevel { ErrorsOnly, Informational, Full };
