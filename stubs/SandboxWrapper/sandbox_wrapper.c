/*
 * Stand-in for the sandbox broker's native library, sandbox_wrapper.dll, a Windows library that
 * is not part of this product. It answers the calls SandboxInterface makes through its Run export:
 * each request (the BER of Sandbox/Schemas' Request) gets the response of the same kind with the
 * result S_OK. SpawnTarget starts the target process under Mono and gives its process id. It
 * enforces nothing of the policy: Linux has neither the tokens, the job objects nor the integrity
 * levels the policy names.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/types.h>
#include <sys/wait.h>

typedef struct
{
    unsigned char *data;
    size_t length;
} buffer;

static void put(buffer *b, const unsigned char *bytes, size_t n)
{
    b->data = realloc(b->data, b->length + n);
    memcpy(b->data + b->length, bytes, n);
    b->length += n;
}

/* The start of a response: the record, the choice and the selection, all of indefinite length. */
static void put_start(buffer *b, int selection)
{
    unsigned char start[] = { 0x30, 0x80, 0xA0, 0x80, (unsigned char)(0xA0 | selection), 0x80 };
    put(b, start, sizeof start);
}

/* A context-tagged INTEGER: the 32-bit two's complement in the fewest bytes. */
static void put_integer(buffer *b, unsigned char tag, int32_t value)
{
    unsigned char bytes[4] = { (unsigned char)(value >> 24), (unsigned char)(value >> 16), (unsigned char)(value >> 8), (unsigned char)value };
    int first = 0;
    while (first < 3 && ((bytes[first] == 0x00 && !(bytes[first + 1] & 0x80)) || (bytes[first] == 0xFF && (bytes[first + 1] & 0x80))))
        first++;
    unsigned char header[] = { tag, (unsigned char)(4 - first) };
    put(b, header, 2);
    put(b, bytes + first, 4 - first);
}

static void put_end(buffer *b, int count)
{
    static const unsigned char eoc[2] = { 0, 0 };
    for (int i = 0; i < count; i++)
        put(b, eoc, 2);
}

/* The next element at p: its tag, and where its value is and how long (-1: indefinite). */
static const unsigned char *element(const unsigned char *p, const unsigned char *end, unsigned char *tag, long *length)
{
    if (p + 2 > end)
        return NULL;
    *tag = p[0];
    unsigned char first = p[1];
    p += 2;
    if (first == 0x80)
    {
        *length = -1;
        return p;
    }
    if (first < 0x80)
    {
        *length = first;
        return p;
    }
    long value = 0;
    for (int i = 0; i < (first & 0x7F) && p < end; i++)
        value = (value << 8) | *p++;
    *length = value;
    return p;
}

static char *copy_string(const unsigned char *p, long length)
{
    char *s = malloc(length + 1);
    memcpy(s, p, length);
    s[length] = 0;
    return s;
}

/* Starts "mono <exe> <command line>" in a process of its own; returns its id, or 0. */
static pid_t spawn(const char *exe, const char *command_line)
{
    int ids[2];
    pid_t target = 0;
    if (pipe(ids) != 0)
        return 0;
    pid_t child = fork();
    if (child == 0)
    {
        /* The child starts the target and leaves at once, so the target has no parent to wait for it. */
        pid_t grandchild = fork();
        if (grandchild == 0)
        {
            close(ids[0]);
            close(ids[1]);
            size_t size = strlen(exe) + strlen(command_line) + 16;
            char *command = malloc(size);
            snprintf(command, size, "exec mono \"%s\" %s", exe, command_line);
            execl("/bin/sh", "sh", "-c", command, (char *)NULL);
            _exit(127);
        }
        if (write(ids[1], &grandchild, sizeof grandchild) != sizeof grandchild)
            _exit(1);
        _exit(0);
    }
    close(ids[1]);
    if (child > 0)
    {
        if (read(ids[0], &target, sizeof target) != sizeof target)
            target = 0;
        waitpid(child, NULL, 0);
    }
    close(ids[0]);
    return target < 0 ? 0 : target;
}

void Run(const unsigned char *in, uint32_t in_size, unsigned char **out, uint32_t *out_size)
{
    const unsigned char *end = in + in_size;
    unsigned char tag;
    long length;
    buffer response = { NULL, 0 };

    /* The record and the choice, then the selection. */
    const unsigned char *p = element(in, end, &tag, &length);
    if (p)
        p = element(p, end, &tag, &length);
    if (p)
        p = element(p, end, &tag, &length);
    if (!p)
    {
        *out = NULL;
        *out_size = 0;
        return;
    }
    int selection = tag & 0x1F;

    put_start(&response, selection);
    switch (selection)
    {
    case 1: /* CreatePolicy: S_OK and an empty policy */
    {
        static const unsigned char policy[] = {
            0x80, 0x01, 0x00, 0xA1, 0x80, 0x80, 0x01, 0x00, 0x81, 0x01, 0x00, 0x82, 0x01, 0x00, 0x83, 0x01, 0x00,
            0x84, 0x01, 0x00, 0x85, 0x01, 0x00, 0x86, 0x01, 0x00, 0x87, 0x01, 0x00, 0x88, 0x01, 0x00, 0x89, 0x00,
            0x8A, 0x00, 0x8B, 0x01, 0x00, 0x8C, 0x01, 0x00, 0x8D, 0x01, 0x00, 0xAE, 0x80, 0x00, 0x00, 0xAF, 0x80,
            0x00, 0x00, 0xB0, 0x80, 0x00, 0x00, 0x91, 0x01, 0x00, 0x92, 0x01, 0x00, 0x93, 0x01, 0x00 };
        put(&response, policy, sizeof policy);
        put_end(&response, 1);
        break;
    }
    case 2: /* SpawnTarget: the exe path and command line come first in the request */
    {
        char *exe = NULL, *command_line = NULL;
        while ((p = element(p, end, &tag, &length)) && length >= 0 && (tag == 0x80 || tag == 0x81))
        {
            if (tag == 0x80)
                exe = copy_string(p, length);
            else
                command_line = copy_string(p, length);
            p += length;
        }
        pid_t target = exe ? spawn(exe, command_line ? command_line : "") : 0;
        put_integer(&response, 0x80, target ? 0 : (int32_t)0x80004005); /* S_OK, or E_FAIL */
        static const unsigned char info[] = { 0xA1, 0x80, 0x80, 0x01, 0x00, 0x81, 0x01, 0x00 };
        put(&response, info, sizeof info);
        put_integer(&response, 0x82, (int32_t)target);
        put_integer(&response, 0x83, 0);
        put_end(&response, 1);
        free(exe);
        free(command_line);
        break;
    }
    case 9: /* GetState: S_OK and a state with nothing done */
    {
        static const unsigned char state[] = { 0x80, 0x01, 0x00, 0xA1, 0x80, 0x80, 0x01, 0x00, 0x81, 0x01, 0x00, 0x82, 0x01, 0x00, 0x83, 0x01, 0x00 };
        put(&response, state, sizeof state);
        put_end(&response, 1);
        break;
    }
    case 10: /* DuplicateHandle: S_OK and no handle */
    {
        static const unsigned char handle[] = { 0x80, 0x01, 0x00, 0x81, 0x01, 0x00 };
        put(&response, handle, sizeof handle);
        break;
    }
    default: /* everything else: S_OK */
        put_integer(&response, 0x80, 0);
        break;
    }
    put_end(&response, 3);
    *out = response.data;
    *out_size = (uint32_t)response.length;
}

void FreeBuffer(void *buffer)
{
    free(buffer);
}
