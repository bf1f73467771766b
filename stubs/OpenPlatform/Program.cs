// Stand-in for the FeiShu open platform: run with --urls http://127.0.0.1:PORT
OpenPlatform.OpenPlatformServer.Create(args).Run();
