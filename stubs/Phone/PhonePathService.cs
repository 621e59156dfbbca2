// Part of the text-mode Phone (the host's part of the app, what a platform head does): the platform's IPathService
// (an empty interface in the app), registered through DependencyService as a platform head does.
using ebank.DataBase;

namespace Phone;

public sealed class PhonePathService : IPathService
{
}
