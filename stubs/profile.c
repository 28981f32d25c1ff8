/*
 * Replacement for the two Win32 private profile (INI file) functions that
 * MelvaVio's IrIni calls from "kernel32", for Linux under Mono, where no such
 * library exists. Built as libprofile.so; stubs/MelvaVio.dll.config maps
 * "kernel32" to it. It reads and writes real files: sections and keys match
 * without regard to case and to blanks around them, ';' starts a comment line.
 * Strings arrive as UTF-8 from Mono's marshaller.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Whole file in a NUL-terminated buffer; NULL when it cannot be read. */
static char *read_file(const char *path, size_t *length)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long size;
    if (f == NULL)
    {
        return NULL;
    }
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc((size_t)size + 1);
    if (text != NULL)
    {
        *length = fread(text, 1, (size_t)size, f);
        text[*length] = '\0';
    }
    fclose(f);
    return text;
}

/* The line [start, end) without leading and trailing blanks and '\r'. */
static void trim(const char **start, const char **end)
{
    while (*start < *end && isspace((unsigned char)**start))
    {
        (*start)++;
    }
    while (*end > *start && isspace((unsigned char)(*end)[-1]))
    {
        (*end)--;
    }
}

static int same_name(const char *start, const char *end, const char *name)
{
    size_t length = (size_t)(end - start);
    return strlen(name) == length && strncasecmp(start, name, length) == 0;
}

/*
 * Walks the lines of text. For the section named section it sets
 * *section_end to the end of its last non-blank line (or of its header), and
 * for its line holding key it sets *key_start and *key_end to the whole line and
 * *value_start and *value_end to the trimmed value. Each stays NULL when missing.
 */
static void find_entry(const char *text, const char *section, const char *key,
                       const char **section_end, const char **key_start, const char **key_end,
                       const char **value_start, const char **value_end)
{
    const char *line = text;
    int inside = 0;
    *section_end = *key_start = *key_end = *value_start = *value_end = NULL;
    while (*line != '\0')
    {
        const char *next = strchr(line, '\n');
        const char *stop = next != NULL ? next : line + strlen(line);
        const char *start = line;
        const char *end = stop;
        trim(&start, &end);
        if (start < end && *start == '[')
        {
            const char *close = memchr(start, ']', (size_t)(end - start));
            const char *name = start + 1;
            const char *name_end = close != NULL ? close : end;
            trim(&name, &name_end);
            inside = same_name(name, name_end, section);
            if (inside && *section_end == NULL)
            {
                *section_end = end;
            }
        }
        else if (inside && start < end && *start != ';')
        {
            const char *equals = memchr(start, '=', (size_t)(end - start));
            *section_end = end;
            if (equals != NULL && key != NULL && *key_start == NULL)
            {
                const char *name_end = equals;
                const char *value = equals + 1;
                const char *value_stop = end;
                trim(&start, &name_end);
                trim(&value, &value_stop);
                if (same_name(start, name_end, key))
                {
                    *key_start = line;
                    *key_end = next != NULL ? next + 1 : stop;
                    *value_start = value;
                    *value_end = value_stop;
                }
            }
        }
        line = next != NULL ? next + 1 : stop;
    }
}

/* Copies at most size - 1 bytes, cut back to a whole UTF-8 character. */
static int copy_out(const char *value, size_t length, char *buffer, int size)
{
    if (buffer == NULL || size <= 0)
    {
        return 0;
    }
    if (length > (size_t)size - 1)
    {
        length = (size_t)size - 1;
        while (length > 0 && ((unsigned char)value[length] & 0xC0) == 0x80)
        {
            length--;
        }
    }
    memcpy(buffer, value, length);
    buffer[length] = '\0';
    return (int)length;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *path)
{
    size_t length = 0;
    char *text = read_file(path, &length);
    const char *section_end, *key_start, *key_end, *value_start, *value_end;
    int copied;
    if (text != NULL && section != NULL && key != NULL)
    {
        find_entry(text, section, key, &section_end, &key_start, &key_end, &value_start, &value_end);
        if (key_start != NULL)
        {
            copied = copy_out(value_start, (size_t)(value_end - value_start), buffer, size);
            free(text);
            return copied;
        }
    }
    free(text);
    if (def == NULL)
    {
        def = "";
    }
    return copy_out(def, strlen(def), buffer, size);
}

/*
 * Replaces the key's line, or adds it after the section's last line, or adds
 * the section at the end of the file. A NULL value removes the key. Returns
 * nonzero when the file was written.
 */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    size_t length = 0;
    char *text = read_file(path, &length);
    const char *section_end, *key_start, *key_end, *value_start, *value_end;
    const char *newline;
    const char *head_end;
    const char *tail;
    FILE *f;
    int ok;
    if (section == NULL || key == NULL)
    {
        free(text);
        return 0;
    }
    if (text == NULL)
    {
        text = calloc(1, 1);
    }
    newline = strstr(text, "\r\n") != NULL ? "\r\n" : "\n";
    find_entry(text, section, key, &section_end, &key_start, &key_end, &value_start, &value_end);
    if (key_start == NULL && value == NULL)
    {
        free(text);
        return 1;
    }
    f = fopen(path, "wb");
    if (f == NULL)
    {
        free(text);
        return 0;
    }
    if (key_start != NULL)
    {
        head_end = key_start;
        tail = key_end;
    }
    else if (section_end != NULL)
    {
        head_end = section_end;
        tail = section_end;
    }
    else
    {
        head_end = text + length;
        tail = head_end;
    }
    fwrite(text, 1, (size_t)(head_end - text), f);
    if (key_start == NULL && section_end == NULL)
    {
        if (length > 0 && text[length - 1] != '\n')
        {
            fputs(newline, f);
        }
        fprintf(f, "[%s]%s", section, newline);
    }
    else if (key_start == NULL)
    {
        fputs(newline, f);
    }
    if (value != NULL)
    {
        fprintf(f, "%s=%s", key, value);
        if (key_start != NULL || section_end == NULL)
        {
            fputs(newline, f);
        }
    }
    fwrite(tail, 1, (size_t)(text + length - tail), f);
    ok = fclose(f) == 0;
    free(text);
    return ok;
}
