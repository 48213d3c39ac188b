#!/usr/bin/env python3
"""Writes NotYetBuilding.props: the files of src/ that don't build yet, found by compiling src/ against
the built stubs/ with ../shared/tools/allerrors (then with the real build) and leaving out each file with an error until the
rest builds. Run from the repository's root after a change; the list only shrinks."""
import os, re, subprocess, sys, json, tempfile

root = subprocess.run(["git", "rev-parse", "--show-toplevel"], capture_output=True, text=True).stdout.strip()
os.chdir(root)
tools = os.path.normpath(os.path.join(root, "..", "shared", "tools"))
tool = os.path.join(os.environ.get("TMPDIR", "/tmp"), "allerrors-tool", "bin", "allerrors.dll")
if not os.path.exists(tool):  # the wrapper builds the tool on first use
    subprocess.run([os.path.join(tools, "allerrors"), "Game.csproj", "tools"], capture_output=True)
subprocess.run(["dotnet", "build", "stubs/Stubs.csproj", "-v", "q", "-nologo"], check=True, capture_output=True)
out = subprocess.run(["dotnet", "msbuild", "Game.csproj", "-nologo", "-t:ResolveReferences", "-getItem:ReferencePath"],
                     capture_output=True, text=True, check=True).stdout
refs = [i["FullPath"] for i in json.loads(out)["Items"]["ReferencePath"] if not i["FullPath"].startswith(root + os.sep)]
refs.append(os.path.join(root, "stubs", "bin", "Debug", "net48", "Stubs.dll"))  # only what stubs/ makes public
rf = tempfile.NamedTemporaryFile("w", delete=False, suffix=".txt"); rf.write("\n".join(refs)); rf.close()

def files(top, skip):
    for d, _, fs in os.walk(top):
        if any(p in d.split(os.sep) for p in ("obj", "bin")) or any(d.startswith(s) for s in skip):
            continue
        yield from (os.path.join(d, f) for f in fs if f.endswith(".cs"))

left_out = re.search(r'Include="src/\*\*/\*\.cs" Exclude="([^"]*)"', open("Game.csproj").read()).group(1).split(";")
src = sorted(f for f in files("src", [p[:-3] for p in left_out if p.endswith("/**")]) if f not in left_out)
out_set = set()
def write_props():
    with open("NotYetBuilding.props", "w") as f:
        f.write("<Project>\n  <!-- Files of src/ that do not build yet: this list only shrinks (tools/not-yet-building.py). -->\n  <ItemGroup>\n")
        for p in sorted(out_set):
            f.write(f'    <Compile Remove="{p}" />\n')
        f.write("  </ItemGroup>\n</Project>\n")
while True:
    keep = [f for f in src if f not in out_set]
    res = subprocess.run(["dotnet", tool, rf.name, "latest", *keep], capture_output=True, text=True).stdout
    bad = set()
    for line in res.splitlines():
        m = re.match(r"(.*?)\(\d+\): CS\d+:", line)
        if m:
            bad.add(m.group(1))
    if not bad:
        # the compiler proper sees only what stubs/ makes public: check with the real build too
        write_props()
        build = subprocess.run(["dotnet", "build", "Game.csproj", "-v", "q", "-nologo"], capture_output=True, text=True).stdout
        bad = {os.path.relpath(m.group(1)) for m in re.finditer(r"^(\S+?\.cs)\(\d+,\d+\): error", build, re.M)}
        if any(not p.startswith("src/") for p in bad):
            sys.exit("the build fails outside src/:\n" + build)
        if not bad:
            break
    out_set |= bad
    print(f"{len(bad)} more files left out", file=sys.stderr)
os.unlink(rf.name)
print(f"{len(out_set)} of {len(src)} files of src/ do not build yet")
