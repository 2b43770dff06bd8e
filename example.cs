/*
 * Signs args[0] into args[1], verifies it, else prints the error.
 */
#:project src/CaXml.csproj
var x = new XmlLib.CaXml();
Console.WriteLine(x.gtSignXmlFile(args[0], args[1]) && x.gtVerifyXmlFile(args[1]) ? "verified" : x.gtGetErrMsg());
