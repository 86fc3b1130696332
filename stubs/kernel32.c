/*
 * Stand-in for Windows' kernel32 profile calls, which Class_Ini imports and this machine lacks:
 * GetPrivateProfileInt, GetPrivateProfileString and WritePrivateProfileString, built as
 * libkernel32.so so that Mono's DllImport("kernel32") finds it.
 * Paths keep their Windows form with backslashes turned into slashes, taken from the working
 * folder: C:\MelroRia\Profile\iCAMS.ini is C:/MelroRia/Profile/iCAMS.ini under it.
 * Section and key names match without regard to case.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static FILE *open_profile(const char *win_path, const char *mode)
{
    char path[4096];
    size_t i;

    for (i = 0; win_path[i] && i < sizeof(path) - 1; i++)
        path[i] = win_path[i] == '\\' ? '/' : win_path[i];
    path[i] = '\0';
    return fopen(path, mode);
}

/* The whole file, or NULL when it can't be read. */
static char *read_profile(const char *win_path)
{
    FILE *f = open_profile(win_path, "rb");
    char *text;
    long size;

    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    rewind(f);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, f);
    text[size] = '\0';
    fclose(f);
    return text;
}

/* Trims a [start, end) run of white space on both sides. */
static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
        (*start)++;
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
        (*end)--;
}

static int same_name(const char *start, const char *end, const char *name)
{
    return (size_t)(end - start) == strlen(name) && strncasecmp(start, name, end - start) == 0;
}

/*
 * One line of a profile: returns 1 for a section header and sets name to its name,
 * 2 for a key=value line with name and value set, 0 for anything else.
 */
static int parse_line(const char *line, const char *end, const char **name, const char **name_end,
                      const char **value, const char **value_end)
{
    const char *eq, *close;

    trim(&line, &end);
    if (line < end && *line == '[') {
        close = memchr(line, ']', end - line);
        *name = line + 1;
        *name_end = close ? close : end;
        trim(name, name_end);
        return 1;
    }
    eq = memchr(line, '=', end - line);
    if (!eq || *line == ';')
        return 0;
    *name = line;
    *name_end = eq;
    *value = eq + 1;
    *value_end = end;
    trim(name, name_end);
    trim(value, value_end);
    return 2;
}

/* Finds the key's value; returns 0 when the file, section or key is missing. */
static int find_value(const char *text, const char *section, const char *key,
                      const char **value, const char **value_end)
{
    const char *line, *end, *name, *name_end;
    int in_section = 0;

    for (line = text; text && *line; line = *end ? end + 1 : end) {
        end = line + strcspn(line, "\n");
        switch (parse_line(line, end, &name, &name_end, value, value_end)) {
        case 1:
            in_section = same_name(name, name_end, section);
            break;
        case 2:
            if (in_section && same_name(name, name_end, key))
                return 1;
            break;
        }
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *returned, int size, const char *file)
{
    char *text;
    const char *value, *value_end;
    int count;

    if (size <= 0)
        return 0;
    text = read_profile(file);
    if (!def)
        def = "";
    if (!find_value(text, section, key, &value, &value_end)) {
        value = def;
        value_end = def + strlen(def);
    }
    count = value_end - value < size - 1 ? (int)(value_end - value) : size - 1;
    memcpy(returned, value, count);
    returned[count] = '\0';
    free(text);
    return count;
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[64];

    if (GetPrivateProfileString(section, key, "", value, sizeof(value), file) == 0)
        return def;
    return atoi(value);
}

/* Appends [start, end) to the file being written. */
static void put(FILE *f, const char *start, const char *end)
{
    fwrite(start, 1, end - start, f);
}

static void put_key(FILE *f, const char *key, const char *value)
{
    fprintf(f, "%s=%s\r\n", key, value);
}

/*
 * Sets the key in the section, creating the file and the section where needed; a NULL value
 * removes the key, a NULL key the whole section. Returns 0 when the file can't be written.
 */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char *text = read_profile(file);
    const char *line, *end, *name, *name_end, *v, *v_end;
    const char *held = NULL; /* blank lines of the section not yet written */
    int in_section = 0, found_section = 0, done = key == NULL || value == NULL;
    FILE *f = open_profile(file, "wb");

    if (!f) {
        free(text);
        return 0;
    }
    for (line = text ? text : ""; *line; line = end) {
        end = line + strcspn(line, "\n");
        end += *end == '\n';
        switch (parse_line(line, end, &name, &name_end, &v, &v_end)) {
        case 1:
            if (in_section && !done)
                put_key(f, key, value), done = 1;
            if (held)
                put(f, held, line), held = NULL;
            in_section = same_name(name, name_end, section);
            found_section |= in_section;
            if (in_section && key == NULL)
                continue;
            break;
        case 2:
            if (in_section && (key == NULL || same_name(name, name_end, key))) {
                if (held)
                    put(f, held, line), held = NULL;
                if (key && value && !done)
                    put_key(f, key, value), done = 1;
                continue;
            }
            break;
        default:
            if (in_section && key == NULL)
                continue;
            if (in_section && !done) {
                if (!held)
                    held = line;
                continue;
            }
            break;
        }
        if (held)
            put(f, held, line), held = NULL;
        put(f, line, end);
    }
    if (!done) {
        if (!found_section) {
            if (text && line > text && line[-1] != '\n')
                fputs("\r\n", f);
            fprintf(f, "[%s]\r\n", section);
        }
        put_key(f, key, value);
    }
    if (held)
        put(f, held, line);
    free(text);
    fclose(f);
    return 1;
}
