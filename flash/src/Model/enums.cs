/*
 * Shared enums for scheduling state, rating buttons, study kinds, cache entry kinds and a study's
 * readiness for today.
 */
namespace flash
{
    public enum algorithmEnum { learning, reviewing }

    public enum timestatus { OneMinutes, TenMinutes, XDays }

    public enum btnSelect { nothing, again, hard, good, easy }

    public enum learningModel { superWelvivik, simpleStudy }

    public enum cacheType { packIcon }
}

namespace flash.Model
{
    public enum StudyStatusForNow { readyForStudy, todayLimit, noCard }
}
