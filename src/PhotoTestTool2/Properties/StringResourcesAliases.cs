// The names under which the code reads its string resources (the class is PhotoTestTool2.Properties.StringResources,
// its 11 partial files and StringResources.resx beside this file).
global using LocRes = PhotoTestTool2.Properties.StringResources;
global using SQStringResourcesTable = PhotoTestTool2.Properties.StringResources;
