/* Stand-in support (not the real native libraries): UTF-16 string helpers shared by the C stand-ins
   in this folder. The .NET side passes NUL-ended UTF-16 strings and frees returned buffers with
   free() (Marshal.FreeHGlobal on Linux). */
#ifndef STUBS_UTF16_H
#define STUBS_UTF16_H

#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <uchar.h>

/* A malloc'd UTF-16 copy of an ASCII/UTF-8 text (bytes above 0x7F are passed through as-is). */
static inline char16_t *u16_from_text(const char *text) {
    size_t length = 0;
    while (text[length]) length++;
    char16_t *result = malloc((length + 1) * sizeof(char16_t));
    for (size_t i = 0; i <= length; i++) result[i] = (unsigned char)text[i];
    return result;
}

/* printf into a malloc'd UTF-16 string. */
static inline char16_t *u16_format(const char *format, ...) {
    va_list args;
    va_start(args, format);
    int length = vsnprintf(NULL, 0, format, args);
    va_end(args);
    char *text = malloc(length + 1);
    va_start(args, format);
    vsnprintf(text, length + 1, format, args);
    va_end(args);
    char16_t *result = u16_from_text(text);
    free(text);
    return result;
}

/* Copies a UTF-16 argument (NULL gives "") into `out` as ASCII, cut at `size` - 1 characters. */
static inline const char *u16_to_ascii(const char16_t *text, char *out, size_t size) {
    size_t i = 0;
    for (; text && text[i] && i + 1 < size; i++) out[i] = text[i] < 0x80 ? (char)text[i] : '?';
    out[i] = 0;
    return out;
}

#endif
