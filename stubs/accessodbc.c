/*
 * Stand-in for the Access database engine's ODBC driver, "Microsoft Access Driver (*.mdb)",
 * which this machine lacks. It defines only SQLDriverConnect: the connection string's DBQ=
 * becomes Database= with backslashes turned into slashes (C:\MelroRia\User\User.mdb is
 * C:/MelroRia/User/User.mdb under the working folder), and the call goes on to Debian's SQLite
 * ODBC driver, so each .mdb here is an SQLite file. It is linked against that driver, which
 * serves every other ODBC function.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <strings.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*driver_connect)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *,
                                    SQLSMALLINT, SQLSMALLINT *, SQLUSMALLINT);

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC dbc, SQLHWND window, SQLCHAR *in, SQLSMALLINT in_length,
                                   SQLCHAR *out, SQLSMALLINT out_max, SQLSMALLINT *out_length,
                                   SQLUSMALLINT completion)
{
    static driver_connect sqlite_connect;
    char text[4096], rewritten[4096 + 64];
    size_t length = in_length == SQL_NTS ? strlen((char *)in) : (size_t)in_length;
    char *out_text = rewritten;
    size_t i;

    if (!sqlite_connect)
        sqlite_connect = (driver_connect)dlsym(RTLD_NEXT, "SQLDriverConnect");
    if (length >= sizeof(text))
        length = sizeof(text) - 1;
    memcpy(text, in, length);
    text[length] = '\0';

    for (i = 0; i < length; i++) {
        if ((i == 0 || text[i - 1] == ';') && strncasecmp(text + i, "DBQ=", 4) == 0) {
            strcpy(out_text, "Database=");
            out_text += strlen("Database=");
            for (i += 4; i < length && text[i] != ';'; i++)
                *out_text++ = text[i] == '\\' ? '/' : text[i];
            if (i == length)
                break;
        }
        *out_text++ = text[i];
    }
    *out_text = '\0';
    return sqlite_connect(dbc, window, (SQLCHAR *)rewritten, SQL_NTS, out, out_max, out_length, completion);
}
