// Replacement for the maker's transit web API (www.transit-api.example and www.transitinfo.example),
// which can't be had: `dotnet TransitApi.dll --urls http://127.0.0.1:PORT [--feed DIR]`.
TransitApi.Build(args).Run();
