/* Ralnonor.Licensing.PublicAPI.NativeLib: a stand-in for the client of the licence server, NOT the
   real library. It exports the five entry points of 004_RalnonorPublicAPILocalService/src/
   NativeInterop/NativeImports.cs with their argument lists (UTF-16 strings, any of them NULL) and
   answers each with a malloc'd UTF-16 InteropResultDto {"status":"Successful","content":"<result>"}.
   A licence server stand-in always refuses, whatever it is given: Login and ActivateProductKey
   answer a Forbidden result with PF01; GetSession, GetLicenseInfo and ActivateProductKeyBySessionId
   answer a Forbidden result with PF1000 (codes and texts of 001/src/Reference/ErrorReportDto.cs). */
#include "utf16.h"

typedef const char16_t *str;

#define FORBIDDEN(code, description) \
    u16_from_text("{\"status\":\"Successful\",\"content\":\"{\\\"status\\\":\\\"Forbidden\\\"," \
                  "\\\"errorCode\\\":\\\"" code "\\\",\\\"errorDescription\\\":\\\"" description "\\\"}\"}")
#define INVALID_LOGIN   FORBIDDEN("PF01", "Incorrect Username/Password combination")
#define INVALID_SESSION FORBIDDEN("PF1000", "Invalid session")

char16_t *Login(str userName, str password, str fingerprint, str ipAddress, str country) { return INVALID_LOGIN; }
char16_t *ActivateProductKey(str userName, str password, str productKey) { return INVALID_LOGIN; }
char16_t *GetSession(str sessionId, str ipAddress, str country) { return INVALID_SESSION; }
char16_t *GetLicenseInfo(str sessionId) { return INVALID_SESSION; }
char16_t *ActivateProductKeyBySessionId(str sessionId, str productKey) { return INVALID_SESSION; }
