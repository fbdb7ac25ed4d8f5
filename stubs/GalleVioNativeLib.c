/* GalleVioNativeLib: a plain stand-in for the solver engine's native library, NOT the engine; the
   engine is not rebuilt. It exports every entry point that 006_TalneVo/src/Native/
   RalnonorApiControllerWrapper.cs imports, with the same arguments, so that RalnonorApiController
   can run. Each export returns a malloc'd UTF-16 ActionResultModel JSON
   {"statusCode":<number>,"content":<string>} (Domain JSON keys are camelCase).
   What it answers:
   - The engine serves only sessions granted by the licence server, and the licence stand-in grants
     none: every call that carries a session id answers 403 with a Domain ErrorReportDto, PF03
     "No session provided" for the empty Guid (or no id), else PF04 "Invalid session".
   - Calls that need no session: Ping -> 200 "Ok"; GetConfiguration -> 200 "{}" (empty
     configuration); GetAllNetworksAsync -> 200 "[]" (no networks); ReportIssue (every argument
     optional) -> 200 with a new random Guid, the report's id. */
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>
#include "utf16.h"

typedef const char16_t *str;

/* The ActionResultModel envelope, `content` written as a JSON string. */
static char16_t *answer(int status, const char *content) {
    char *escaped = malloc(2 * strlen(content) + 1), *out = escaped;
    for (; *content; content++) {
        if (*content == '"' || *content == '\\') *out++ = '\\';
        *out++ = *content;
    }
    *out = 0;
    char16_t *result = u16_format("{\"statusCode\":%d,\"content\":\"%s\"}", status, escaped);
    free(escaped);
    return result;
}

/* No session is valid here: PF03 when none is given, else PF04. */
static char16_t *refuse(str sessionId) {
    char id[40];
    u16_to_ascii(sessionId, id, sizeof id);
    int none = !*id || !strcasecmp(id, "00000000-0000-0000-0000-000000000000");
    return answer(403, none ? "{\"errorCode\":\"PF03\",\"errorDescription\":\"No session provided\"}"
                            : "{\"errorCode\":\"PF04\",\"errorDescription\":\"Invalid session\"}");
}

#define REFUSE(name, params) char16_t *name params { return refuse(sessionId); }
#define REFUSE_1(name) REFUSE(name, (str sessionId))
#define REFUSE_2(name) REFUSE(name, (str arg, str sessionId))
#define REFUSE_COUNTED(name) REFUSE(name, (str arg, str sessionId, int32_t counter))

REFUSE(BuildStructureTree, (str json, int32_t flopOnly, str sessionId))
REFUSE_COUNTED(Calculate)
REFUSE_COUNTED(Queue)
REFUSE(CalculateHistory, (str historyId, int32_t source, str sessionId, int32_t counter))
REFUSE_COUNTED(QueueHistory)
REFUSE_COUNTED(CalculateBatch)
REFUSE_COUNTED(QueueBatch)
REFUSE_2(CalculateExternal)
REFUSE_2(EditStrategy)
REFUSE(Start, (str guid, str sessionId, str mode))
REFUSE_2(Stop)
REFUSE(UserStart, (str sessionId, str mode, str exception))
REFUSE(UserStop, (str sessionId, str exception))
REFUSE(SetPerformanceMode, (str sessionId, int32_t performance))
REFUSE_2(Cancel)
REFUSE_2(Delete)
REFUSE_2(GetStructureRanges)
REFUSE_2(GetBuckets)
REFUSE_2(GetAggregatedRunoutsInfo)
REFUSE_2(GetAggregatedNodeInfo)
REFUSE_1(GetHistory)
REFUSE_2(LoadFolder)
REFUSE(ApplyFolderSettings, (str folderId, str taskKey, str sessionId))
REFUSE(Poll, (str sessionId, str timestamp))
REFUSE(DeleteUserContent, (str name, str contentType, str sessionId))
REFUSE(UpsertUserContent, (str name, str contentType, str content, str sessionId))
REFUSE_1(GetAllUserContents)
REFUSE_1(GetAllTournaments)
REFUSE_2(UpsertTournament)
REFUSE_2(DeleteTournament)
REFUSE_2(GetBlinds)
REFUSE_2(UpsertBlind)
REFUSE(DeleteBlind, (int32_t id, str sessionId))
REFUSE_2(ParseHistory)
REFUSE_2(ParseTournament)
REFUSE_2(ChooseRanges)
REFUSE_2(EvaluateOutcome)
REFUSE(PasteHands, (str name, str histories, str sessionId))
REFUSE_2(GetReport)
REFUSE_2(GetExploitabilityHistory)
REFUSE_2(GetSolverKey)
REFUSE_2(GetSolverStatic)
REFUSE_1(ForceSessionsRefresh)

char16_t *Ping(void) { return answer(200, "Ok"); }
char16_t *GetConfiguration(void) { return answer(200, "{}"); }
char16_t *GetAllNetworksAsync(void) { return answer(200, "[]"); }

/* A report needs no session: it gets a new random (version 4) Guid as its id. */
char16_t *ReportIssue(str sessionId, str guid, str fingerprint, str message) {
    unsigned char b[16];
    FILE *random = fopen("/dev/urandom", "rb");
    if (!random || fread(b, 1, sizeof b, random) != sizeof b) {
        srand((unsigned)time(NULL) ^ (unsigned)getpid());
        for (int i = 0; i < 16; i++) b[i] = (unsigned char)rand();
    }
    if (random) fclose(random);
    b[6] = (b[6] & 0x0F) | 0x40;
    b[8] = (b[8] & 0x3F) | 0x80;
    char id[37];
    snprintf(id, sizeof id, "%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x",
             b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7], b[8], b[9], b[10], b[11], b[12], b[13],
             b[14], b[15]);
    return answer(200, id);
}
