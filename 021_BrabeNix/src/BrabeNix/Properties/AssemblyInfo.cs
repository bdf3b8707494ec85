// log4net reads its configuration (CCommonLog's logger) from the log4net section of BrabeNix.exe.config.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
