# Builds both programs and the stand-ins, then runs the tests.
all:
	$(MAKE) -C stubs
	dotnet build 002_AotfManager/src/AotfManager/AotfManager.csproj
	dotnet test 001_AotfCmd/tests/AotfCmd.Tests/AotfCmd.Tests.csproj
