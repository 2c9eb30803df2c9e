/*
 * Stand-in for NVRServerApp.exe, the NVR's server program, which NVRServiceController starts from
 * its own folder and finds by process name. Under Mono a managed program is never found by its
 * own name, so this native launcher carries the name and runs the managed stand-in
 * (NvrServer.exe, found next to this file) as its child: `mono NvrServer.exe`, in the current
 * folder (the run folder). Killing the launcher (SIGTERM or SIGKILL) ends the child as well; the
 * launcher ends with the child's exit status when the server stops by itself (stop frame).
 * Linux keeps only 15 characters of a process name ("NVRServerApp.ex"), so the launcher names
 * itself after its file without ".exe", the name the control window looks for.
 */
#define _GNU_SOURCE
#include <libgen.h>
#include <limits.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/prctl.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>

static pid_t child = -1;

static void forward(int sig)
{
    if (child > 0)
        kill(child, SIGTERM);
    signal(sig, SIG_DFL);
    raise(sig);
}

int main(int argc, char **argv)
{
    char self[PATH_MAX], server[PATH_MAX + 32], name[16];
    ssize_t n = readlink("/proc/self/exe", self, sizeof(self) - 1);
    pid_t parent = getpid();
    int status = 0;

    if (n <= 0) {
        perror("readlink");
        return 1;
    }
    self[n] = 0;
    snprintf(name, sizeof(name), "%s", basename(self));
    if (strlen(name) > 4 && strcmp(name + strlen(name) - 4, ".exe") == 0)
        name[strlen(name) - 4] = 0;
    prctl(PR_SET_NAME, name);
    snprintf(server, sizeof(server), "%s/NvrServer.exe", dirname(self));

    child = fork();
    if (child < 0) {
        perror("fork");
        return 1;
    }
    if (child == 0) {
        /* SIGKILL of the launcher cannot be caught: the kernel ends the child for it, with a
         * signal the Mono runtime cannot defer. */
        prctl(PR_SET_PDEATHSIG, SIGKILL);
        if (getppid() != parent)
            _exit(1);
        execlp("mono", "mono", server, (char *)NULL);
        perror("mono");
        _exit(127);
    }
    signal(SIGTERM, forward);
    signal(SIGINT, forward);
    signal(SIGHUP, forward);
    while (waitpid(child, &status, 0) < 0)
        ;
    return WIFEXITED(status) ? WEXITSTATUS(status) : 1;
}
